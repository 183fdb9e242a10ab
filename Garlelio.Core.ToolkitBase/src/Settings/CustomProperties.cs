using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Garlelio.Core.ToolkitBase.Settings;

/// <summary>
/// Helper class for working with app settings files saved into
/// the shared application data directory. This file maintains its settings using
/// XML serialization
/// </summary>
public class CustomProperties<T> where T : class {

	#region Singleton Setup

	/// <summary>
	/// Internal pointer to the active instance of this class
	/// </summary>
	private static CustomProperties<T> settings;

	/// <summary>
	/// Public access to the active instance of this class
	/// </summary>
	public static CustomProperties<T> Settings => (settings ??= new CustomProperties<T>());

	#endregion

	#region Properties

	/// <summary>
	/// Represents the active instance
	/// </summary>
	public T Current { get; private set; }

	/// <summary>
	/// The settings file on disk
	/// </summary>
	readonly FileInfo settingsFile;

	/// <summary>
	/// The public name of the settings file on disk
	/// </summary>
	public string SettingsFile => settingsFile.FullName;

	#endregion

	#region Contructors

	/// <summary>
	/// Default constructor
	/// </summary>
	protected CustomProperties() {
		// On Windows the folder is shared across all users; elsewhere it is per user. The Create
		// option makes the folder if it does not exist.
		string localPath = Environment.GetFolderPath(OperatingSystem.IsWindows()
			? Environment.SpecialFolder.CommonApplicationData
			: Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
		string vendor = GetVendorName();
		string product = GetProductName();
		// The file lands in base folder, vendor, product, then one file per settings type, named
		// after the type.
		string sharedFolder = Path.Combine(localPath, vendor, product);
		string fileName = $"{typeof(T).Name}.xml";
		string fullFileName = Path.Combine(sharedFolder, fileName);

		settingsFile = new FileInfo(fullFileName);
		
		// Init runs before the constructor returns, so Current is set by the time Settings hands
		// out the instance.
		Init();
	}

	#endregion

	#region Private Methods

	/// <summary>
	/// Called from constructor to load or create the settings
	/// </summary>
	void Init() {
		// The folder must exist before Reset saves into it.
		if (settingsFile.Directory != null && settingsFile.Directory.Exists == false) settingsFile.Directory.Create();
		Current = Load();
		// A missing or unreadable file falls back to defaults, and those defaults are written
		// straight to disk.
		if (Current == null) Reset();
	}

	/// <summary>
	/// Loads the settings file from disk or returns null
	/// </summary>
	T Load() {
		if (settingsFile.Exists == false)
			return null;
		try {
			var serializer = new XmlSerializer(typeof(T));
			// DTDs are ignored while the file is read.
			using var textReader = new XmlTextReader(File.OpenRead(settingsFile.FullName)) { DtdProcessing = DtdProcessing.Ignore };

			return (T) serializer.Deserialize(textReader);
		}
		catch (Exception) {
			// Any read or parse failure yields null, which Init treats as a signal to reset.
			return null;
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// External function to sync the settings file
	/// </summary>
	public void Save() {
		Save(settingsFile.FullName);
	}

	/// <summary>
	/// Save the settings to the specified file
	/// </summary>
	public void Save(string fullpath) {
		var serializer = new XmlSerializer(typeof(T));

		// Each attribute goes on its own tab-indented line, so the file can be edited by hand.
		var settings = new XmlWriterSettings {
			Indent = true,
			NewLineOnAttributes = true,
			Encoding = Encoding.UTF8,
			IndentChars = "\t"
		};
		using XmlWriter txtWriter = XmlWriter.Create(fullpath, settings);

		serializer.Serialize(txtWriter, Current);
	}

	/// <summary>
	/// Forces a reset of the settings
	/// </summary>
	public void Reset() {
		// T must have a constructor taking one bool; without it this call throws, so the first run
		// fails.
		Current = (T)Activator.CreateInstance(typeof(T), new object[] { true });
		Save();
	}

	/// <summary>
	/// Helper method get the ProductName
	/// </summary>
	public string GetProductName() {
		DirectoryInfo di = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
		// Product name comes from the name of the parent of the local application data folder.
		return di.Parent.Name;
	}

	/// <summary>
	/// Helper method get the VendorName
	/// </summary>
	public string GetVendorName() {
		return "Garlelio";
	}

	/// <summary>
	/// Extracts the settings into a UTF-8 encoded XML buffer
	/// </summary>
	public byte[] Extract() {
		byte[] buffer = null;

		var serializer = new XmlSerializer(typeof(T));
		using (MemoryStream ms = new MemoryStream()) {
			// The writer must be disposed before ToArray so that everything buffered reaches the
			// stream.
			using (XmlTextWriter xwriter = new XmlTextWriter(ms, System.Text.Encoding.UTF8)) {
				xwriter.Formatting = Formatting.Indented;
				serializer.Serialize(xwriter, Current);
			}
			buffer = ms.ToArray();
		}
		return buffer;
	}

	/// <summary>
	/// Imports the config from the given XML buffer
	/// </summary>
	public void Import(byte[] buffer) {
		var serializer = new XmlSerializer(typeof(T));
		using (MemoryStream ms = new MemoryStream()) {
			ms.Write(buffer, 0, buffer.Length);
			ms.Position = 0;
			using XmlReader xreader = new XmlTextReader(ms) { DtdProcessing = DtdProcessing.Ignore };
			// Malformed XML throws here, before Current changes or anything is saved.
			var obj = serializer.Deserialize(xreader);
			if (obj != null) {
				// The lock is taken on the old Current object, which is replaced inside the lock.
				lock (Current) {
					Current = (T)obj;
				}
			}
		}
		// The imported settings are written to disk straight away.
		Save();
	}

	#endregion
}
