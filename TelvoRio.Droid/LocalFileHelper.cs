/*
 * Builds paths for local files under a Databases folder in the app's personal directory, creating
 * that folder on first use.
 */
using System;
using System.IO;
using TelvoRio.Droid;
using TelvoRio.Interfaces;
using Environment = System.Environment;
using Xamarin.Forms;

[assembly: Dependency(typeof(LocalFileHelper))]

namespace TelvoRio.Droid
{
	internal class LocalFileHelper: ILocalFileHelper
	{
		public string GetLocalFilePath(string filename)
		{
			string docFolder = Path.Combine(
				Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Databases");

			if (!Directory.Exists(docFolder))
			{
				Directory.CreateDirectory(docFolder);
			}
			// For example, "app.db3" gives Personal/Databases/app.db3; only the folder is created,
			// never the file.
			return Path.Combine(docFolder, filename);
		}
	}
}
