using System.Drawing;
using System.IO;

namespace BrinoLin.Infrastructure.Localization
{
	/// <summary>
	/// Gives the texts of <see cref="LocalizedString"/>s in the current culture; a text that no
	/// resource holds falls back to the default text passed with its key.
	/// </summary>
	public interface ILocalizedStringManager
	{
		string GetString(LocalizedString localizedValue);

		string GetString(string resourceNamespace, string id, string uuid, string defaultText, string metaInformation, params object[] stringArgs);

		/// <summary>
		/// The text of a resource that carries no meta information and no arguments.
		/// </summary>
		string GetString(string resourceNamespace, string id, string uuid, string defaultText);
	}

	/// <summary>
	/// Gives the images of <see cref="LocalizedImage"/>s.
	/// </summary>
	public interface IResourceImageManager
	{
		Bitmap GetImage(LocalizedImage resourceImage);

		Bitmap GetImage(LocalizedImage resourceImage, string subImageIdentifier);

		Bitmap GetImage(string resourceNamespace, string imageId);

		Bitmap GetImage(string resourceNamespace, string imageId, string imageUuid);

		Bitmap GetImage(string resourceNamespace, string imageId, string imageUuid, string metaInformation);
	}

	/// <summary>
	/// Gives icons from the resources.
	/// </summary>
	public interface IResourceIconManager
	{
		Icon GetIcon(LocalizedImage resourceImage);

		Icon GetIcon(string resourceNamespace, string iconId);

		Icon GetIcon(string resourceNamespace, string iconId, string iconUuid);

		Icon GetIcon(string resourceNamespace, string iconId, string iconUuid, string metaInformation);
	}

	/// <summary>
	/// Gives any object from the resources.
	/// </summary>
	public interface IResourceObjectManager
	{
		object GetObject(string resourceNamespace, string objectId);

		object GetObject(string resourceNamespace, string objectId, string objectUuid);

		object GetObject(string resourceNamespace, string objectId, string objectUuid, string metaInformation);
	}

	/// <summary>
	/// Writes resources out to files.
	/// </summary>
	public interface IResourceStorageManager
	{
		FileInfo SaveResourceToTempFolder(string resourceNamespace, string resourceId);

		FileInfo SaveResourceToTempFolder(string resourceNamespace, string resourceId, string resourceUuid);

		FileInfo SaveResourceToTempFolder(string resourceNamespace, string resourceId, string resourceUuid, string metaInformation);

		FileInfo SaveResourceToPath(string targetPath, string resourceNamespace, string resourceId);

		FileInfo SaveResourceToPath(string targetPath, string resourceNamespace, string resourceId, string resourceUuid);

		FileInfo SaveResourceToPath(string targetPath, string resourceNamespace, string resourceId, string resourceUuid, string metaInformation);

		FileInfo SaveResourceToFile(string targetFile, string resourceNamespace, string resourceId);

		FileInfo SaveResourceToFile(string targetFile, string resourceNamespace, string resourceId, string resourceUuid);

		FileInfo SaveResourceToFile(string targetFile, string resourceNamespace, string resourceId, string resourceUuid, string metaInformation);
	}

	/// <summary>
	/// The resource access of one module instance: texts, images, icons, objects and files.
	/// </summary>
	public interface IResourceManager : ILocalizedStringManager, IResourceImageManager, IResourceIconManager, IResourceObjectManager, IResourceStorageManager
	{
	}
}
