namespace Zaltatia.CulturalKit
{
	public static class PTLanguage
	{
		// Index of the phone's language in the dictionary columns: 0 English, 1 French, 2 German.
		public static int LanguageID
		{
			get
			{
				switch (Java.Util.Locale.Default.Language)
				{
					case "fr":
						return 1;
					case "de":
						return 2;
					default:
						return 0;
				}
			}
		}
	}
}
