// Plain stand-in for the NGUI UI package's Localization: the texts come from the Localization.csv that ships with the game.
using System.Collections.Generic;
using System.IO;

public static class Localization
{
	static Dictionary<string, string> mTexts;

	public static string Get(string key)
	{
		if (mTexts == null) Load();
		string text;
		return mTexts.TryGetValue(key, out text) ? text : key;
	}

	static void Load()
	{
		mTexts = new Dictionary<string, string>();
		using (Stream stream = typeof(Localization).Assembly.GetManifestResourceStream("Localization.csv"))
		using (StreamReader reader = new StreamReader(stream))
		{
			// The first line is the header: KEY,English.
			reader.ReadLine();
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				int comma = line.IndexOf(',');
				if (comma > 0) mTexts[line.Substring(0, comma)] = line.Substring(comma + 1);
			}
		}
	}
}
