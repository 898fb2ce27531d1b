using System.Drawing;
using System.Resources;

/// <summary>
/// The program's texts, from Strings.resx, and its images.
/// </summary>
public sealed class ResourceProvider
{
	static readonly ResourceProvider s_instance = new ResourceProvider();

	// The source image's art is missing: a blank placeholder stands in for it.
	static readonly Image s_sourceImage = new Bitmap(16, 16);

	readonly ResourceManager m_strings = new ResourceManager("DriverInstaller.Strings", typeof(ResourceProvider).Assembly);

	public static ResourceProvider GetInstance()
	{
		return s_instance;
	}

	public string GetString(string key)
	{
		return m_strings.GetString(key);
	}

	public static Image GetSourceImage()
	{
		return s_sourceImage;
	}
}
