using UnityEngine;

/// <summary>
/// The Facebook account the player signs in with (id, e-mail, full name).
/// </summary>
public class fbmanager : MonoBehaviour
{
	public static fbmanager Instance;
	public string email;
	public string fullname;
	public string MyIDFB;

	void Start()
	{
		Instance = this;
	}

	/// <summary>
	/// Signs in by Facebook id; an unknown id opens LoginPanel's Facebook sign-up (NetControl).
	/// </summary>
	public void LoginFB_click()
	{
		Loading.Instance.Show("Waiting...");
		DataManager.Instance.LoginFB = true;
		DataManager.Instance.NetworkObj.SendSignInFB(MyIDFB);
	}
}
