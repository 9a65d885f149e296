namespace GreenPowerInstaller.Properties
{
	internal class Resources
	{
		private static System.Resources.ResourceManager resourceManager;

		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (resourceManager == null)
					resourceManager = new System.Resources.ResourceManager("GreenPowerInstaller.Properties.Resources", typeof(Resources).Assembly);
				return resourceManager;
			}
		}

		internal static System.Drawing.Bitmap greenfield_logo_white
		{
			get
			{
				return (System.Drawing.Bitmap)ResourceManager.GetObject("greenfield_logo_white");
			}
		}
	}
}
