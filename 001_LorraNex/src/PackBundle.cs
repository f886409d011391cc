/// <summary>
/// One downloadable scene bundle of PackBundle.xml; Name is also the scene's name.
/// </summary>
public class PackBundle
{
	public string Name;
	public int Version;
	public int size;
}
