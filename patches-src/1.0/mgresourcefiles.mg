Assets/Scenes/Splash.unity
