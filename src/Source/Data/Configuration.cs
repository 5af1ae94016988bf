using System;
using System.IO;
using System.Xml.Serialization;

namespace Fensatix.Interact.Data
{
	/// <summary>
	/// The program's settings file, XML.
	/// </summary>
	public class Configuration
	{
		/// <summary>
		/// One shared serializer serves every load and save.
		/// </summary>
		private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(Configuration));

		/// <summary>
		/// Private, so XmlSerializer neither writes nor reads it; Load sets it after deserializing.
		/// </summary>
		private string path;

		/// <summary>
		/// Gets or sets the path of the settings file that the program loads.
		/// </summary>
		public static string DefaultPath { get; set; } = Path.Combine(
			Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Fensatix", "Interact", "Configuration.xml");

		/// <summary>
		/// Gets or sets the saved layout of the main window; null until one is saved.
		/// </summary>
		public WindowLayoutData WindowLayout { get; set; }

		/// <summary>
		/// Gets or sets the screens that <see cref="WindowLayout"/> was saved on.
		/// </summary>
		public string DisplayLayout { get; set; }

		/// <summary>
		/// Loads the settings file; a missing file is a first start, a file that can't be read throws.
		/// </summary>
		/// <param name="path">The settings file.</param>
		public static Configuration Load(string path)
		{
			Configuration config = new Configuration();
			// Without a file the defaults stand: WindowLayout and DisplayLayout stay null.
			if (File.Exists(path))
			{
				using (FileStream stream = File.OpenRead(path))
					config = (Configuration)Serializer.Deserialize(stream);
			}
			// Set after deserializing, since the deserializer builds a new object without it.
			config.path = path;
			return config;
		}

		/// <summary>
		/// Stores the main window's layout and the screens it is on, and writes the file.
		/// </summary>
		public void SaveDisplay(WindowLayoutData window, string display)
		{
			WindowLayout = window;
			DisplayLayout = display;
			// Only works on an instance from Load, which sets path; creates the folder that a
			// first start lacks.
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			// File.Create replaces any earlier contents of the file.
			using (FileStream stream = File.Create(path))
				Serializer.Serialize(stream, this);
		}
	}
}
