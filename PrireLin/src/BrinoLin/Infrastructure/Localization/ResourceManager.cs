using System;
using System.IO;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Remoting;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.Text;

namespace BrinoLin.Infrastructure.Localization {
	/// <summary>
	/// Provides an instance object to use for localization of <see cref="LocalizedString"/> and <see cref="LocalizedImage"/>.
	/// For a given localized resource culture specific translations will be used if available.<br/>
	///<br/>
	/// <b>Example:</b><br/>
	/// Lets assume the following localized resources have been defined for a given localized
	/// resource in the base assembly (English):<br/>
	/// <ul>
	///		<li><return="English" /></li>
	///		<li><return="Laut-Suche" lang="de" /></li>
	/// </ul>
	///
	/// If culture is set as current culture to German (Germany), a string lookup will return 'Laut-Suche'.
	/// If culture is set as current culture to an other culture (eg. Chinese) the string lookup will not
	/// find a translation for that culture and will eventually fallback to the default string contained in 
	/// the base assembly 'English'.
	/// </summary>
	[Serializable]
	public sealed partial class ResourceManager : IResourceManager {
		/// <summary>
		/// All lookups are delegated to this parent; the constructor rejects a null parent, so it
		/// is always set.
		/// </summary>
		private readonly DeviceTypeResourceManager _parent;
		
		/// <summary>
		/// InstanceID for this localized resource manager object.
		/// </summary>
		public readonly string InstanceId;

		/// <summary>
		/// Culture is held per manager instance, so changing it here does not touch the thread's UI
		/// culture or other managers.
		/// </summary>
		private readonly CurrentCultureKeeper _currentCulture;

		/// <summary>
		/// Sets the current culture of this resource manager to a culture specified by 'lcid'.
		/// </summary>
		/// <param name="lcid">The LCID of the culture to use.</param>
		public void SetCurrentCulture(int lcid) {
			// An unknown or invalid LCID makes the CultureInfo constructor throw, and the previous
			// culture stays in place.
			_currentCulture.CurrentCulture = new CultureInfo(lcid);
		}

		/// <summary>
		/// Sets the current culture of this resource manager to 'culture'.<br/>
		/// Both 'culture' and it's parent will be available as sources of localized resources.
		/// </summary>
		/// <param name="culture">The culture to use.</param>
		public void SetCurrentCulture(CultureInfo culture) {
			_currentCulture.CurrentCulture = culture;
		}

		/// <summary>
		/// Gets a Bitmap object to be shown when a image can not be loaded<br/>, <br/>
		/// e.g. when calling <see cref="GetImage(string resourceNamespace, string imageId)"/> or
		/// <see cref="GetImage(string resourceNamespace, string imageId, string imageUuid, string metaInformation)"/>.<br/>
		/// </summary>
		public static Bitmap ErrorImage {
			// A new Bitmap is built on every access, so each caller owns the returned image and
			// should dispose it.
			get {
				Assembly resourceAssembly = Assembly.GetExecutingAssembly();
				String[] resources = resourceAssembly.GetManifestResourceNames();
				foreach (String resource in resources) {
					// Matched by suffix so the embedded name's namespace prefix does not matter;
					// the first match wins.
					if (resource.EndsWith("picture_error.png")) {
						return new Bitmap(resourceAssembly.GetManifestResourceStream(resource));
					}
				}
				// Returns null when the error picture is not embedded, which makes the icon
				// fallback in GetIcon throw.
				return null;
			}
		}

		/// <summary>
		/// Only the owning DeviceTypeResourceManager creates instances; instanceId is stored as
		/// given and may be null.
		/// </summary>
		internal ResourceManager(DeviceTypeResourceManager parent, string instanceId) {
			DbC.RequireParameterNotNull(this, parent);

			_parent = parent;
			InstanceId = instanceId;
			_currentCulture = new CurrentCultureKeeper();
		}

		/// <summary>
		/// Unregisters the remoting lease sponsor; without this call the culture keeper's lease is
		/// kept alive.
		/// </summary>
		internal void Destroy() {
			_currentCulture.Dispose();
		}

		#region ILocalizedStringManager Members

		/// <summary>
		/// Gets a localized string resource.
		/// </summary>
		/// <param name="localizedValue">The LocalizedString instance containing the localized string</param>
		/// <returns>The localized string</returns>
		public string GetString(LocalizedString localizedValue) {
			string result;
			// Unlocalized strings skip the parent lookup and use their default text as is.
			if (localizedValue is UnlocalizedString) {
				result = localizedValue.DefaultText;
			} else {
				result = _parent.GetString(this._currentCulture.CurrentCulture, localizedValue.ResourceNamespace, localizedValue.Id, localizedValue.Uuid, localizedValue.DefaultText);
			}
				
			// Formatting only happens when arguments exist, so a text with literal braces and no
			// arguments is returned untouched.
			if (result != null && localizedValue.StringArgs != null) {
				object[] stringArgs = new object[localizedValue.StringArgs.Length];
				for (int i = 0; i < localizedValue.StringArgs.Length; i++) {
					// Nested localized arguments are resolved recursively in the same culture
					// before formatting.
					if (localizedValue.StringArgs[i] is LocalizedString) {
						stringArgs[i] = GetString(localizedValue.StringArgs[i] as LocalizedString);
					} else {
						stringArgs[i] = localizedValue.StringArgs[i];
					}
				}

				// A format error is logged and the unformatted text is returned instead of
				// throwing to the caller.
				try {
					result = string.Format(result, stringArgs);
				} catch (Exception ex) {
					Log.Warn(this, "Unable to format localized string " + localizedValue, ex);
				}
			} 

			return result;
		}

		/// <summary>
		/// Retrieves a string resource for a given culture context. If the resource is not available
		/// for the current culture some default culture will be used to retrieve the resource instead.
		/// </summary>
		/// <param name="resourceNamespace">The namespace where the resouce is located e.g. DeviceType name (required)</param>
		/// <param name="id">The unique Id of the resource that needs to be querried (required)</param>
		/// <param name="uuid">An optionally available versioning identifier, it's recommended to update to it when you update the resource (required)</param>
		/// <param name="defaultText">The optional default text for this resource</param>
		/// <param name="metaInformation">Some meta information that you usually need when translating and editing the resource (required)</param>
		/// <param name="stringArgs">List of arguments to be inserted into the formated text</param>
		/// <returns>The translation string for a given resource</returns>
		public string GetString(string resourceNamespace, string id, string uuid, string defaultText, string metaInformation, params object[] stringArgs) {
			// Arguments are routed through the LocalizedString overload so nested localized
			// arguments get resolved and formatted.
			if (stringArgs != null && stringArgs.Length > 0) {
				return GetString(new LocalizedString(resourceNamespace, id, uuid, defaultText, metaInformation, stringArgs));
			} else {
				return _parent.GetString(this._currentCulture.CurrentCulture, resourceNamespace, id, uuid, defaultText);
			}
		}

		#endregion

		#region IResourceImageManager Members

		/// <summary>
		/// Gets a localized image resource.
		/// </summary>
		/// <param name="resourceImage">The LocalizedImage instance containing the image localisation information</param>
		/// <returns>The localized image</returns>
		public Bitmap GetImage(LocalizedImage resourceImage) {
			DbC.RequireParameterNotNull(this, resourceImage);
			return this.GetImage(resourceImage.ResourceNamespace, resourceImage.Id, resourceImage.Uuid);
		}

		/// <summary>
		/// Gets a localized image resource.
		/// </summary>
		/// <param name="resourceImage">The LocalizedImage instance containing the image localisation information</param>
		/// <param name="subImageIdentifier">An image identifier to qualify a part of the image (eg. 'highlighted')</param>
		/// <returns>The localized image</returns>
		public Bitmap GetImage(LocalizedImage resourceImage, string subImageIdentifier) {
			DbC.RequireParameterNotNull(this, resourceImage);
			DbC.RequireParameterNotNull(this, subImageIdentifier);
			return this.GetImage(resourceImage.GetSubImage(subImageIdentifier));
		}


		/// <summary>
		/// Retrieves an image from the storage depot.
		/// </summary>
		/// <param name="resourceNamespace">The namespace where the resouce is located e.g. Language name (required)</param>
		/// <param name="imageId">The unique Id of the resource that needs to be querried (required)</param>
		/// <returns></returns>
		public Bitmap GetImage(string resourceNamespace, string imageId) {
			return this.GetImage(resourceNamespace, imageId, null);
		}



		/// <summary>
		/// Retrieves an image from the storage depot.
		/// </summary>
		/// <param name="resourceNamespace">The namespace where the resouce is located e.g. Language name (required)</param>
		/// <param name="imageId">The unique Id of the resource that needs to be querried (required)</param>
		/// <param name="imageUuid">An optional Uuid that will be used to version the resource (recommended)</param>
		/// <returns></returns>
		public Bitmap GetImage(string resourceNamespace, string imageId, string imageUuid) {
			// Empty namespace/id pairs get the placeholder image without asking the parent.
			if (LocalizedImage.IsEmpty(resourceNamespace, imageId)) {
				return LocalizedImage.GetEmptyImage(resourceNamespace, imageId, imageUuid);
			}
			// A null uuid is passed on as an empty string; a result that is not a Bitmap counts as
			// missing and gives the error image.
			Bitmap image = this._parent.GetObject(this._currentCulture.CurrentCulture, resourceNamespace, imageId, imageUuid ?? "") as Bitmap;
			return image ?? ErrorImage;
		}

		/// <summary>
		/// Retrieves an image from the storage depot.
		/// </summary>
		/// <param name="resourceNamespace">The namespace where the resouce is located e.g. Language name (required)</param>
		/// <param name="imageId">The unique Id of the resource that needs to be querried (required)</param>
		/// <param name="imageUuid">An optional Uuid that will be used to version the resource (recommended)</param>
		/// <param name="metaInformation">Some meta information that you usually need when translating and editing the resource (required)</param>
		/// <returns>The resource object</returns>
		public Bitmap GetImage(string resourceNamespace, string imageId, string imageUuid, string metaInformation) {
			return this.GetImage(resourceNamespace, imageId, imageUuid);
		}

		#endregion

		#region IResourceIconManager Members

		/// <summary>
		/// Retrieves an icon from the storage depot
		/// </summary>
		/// <param name="resourceImage">The LocalizedImage instance containing the icon localisation information</param>
		/// <returns>An icon </returns>
		public Icon GetIcon(LocalizedImage resourceImage) {
			return this.GetIcon(resourceImage.ResourceNamespace, resourceImage.Id, resourceImage.Uuid);
		}

		/// <summary>
		/// Retrieves an icon from the storage depot
		/// </summary>
		/// <param name="resourceNamespace">The namespace where the resouce is located e.g. Language name (required)</param>
		/// <param name="iconId">The unique Id of the resource that needs to be querried (required)</param>
		/// <returns>An icon </returns>
		public Icon GetIcon(string resourceNamespace, string iconId) {
			// "*none*" is the uuid passed on when the caller supplies none; the image overload
			// passes an empty string instead.
			return this.GetIcon(resourceNamespace, iconId, "*none*");
		}

		/// <summary>
		/// Retrieves an icon from the storage depot
		/// </summary>
		/// <param name="resourceNamespace">The namespace where the resouce  is located e.g. Language name (required)</param>
		/// <param name="iconId">The unique Id of the resource that needs to be querried (required)</param>
		/// <param name="iconUuid">An optional Uuid that will be used to version the resource (recommended)</param>
		/// <returns></returns>
		public Icon GetIcon(string resourceNamespace, string iconId, string iconUuid) {
			if (LocalizedImage.IsEmpty(resourceNamespace, iconId)) {
				Bitmap img = LocalizedImage.GetEmptyImage(resourceNamespace, iconId, iconUuid);
				if (img != null) {
					// The icon is an owned copy of the native HICON created by GetHicon; the
					// temporary handle is destroyed right after copying.
					return IconFromBitmap(img);
				} else {
					return null;
				}
			}
			Icon icon = this._parent.GetObject(this._currentCulture.CurrentCulture, resourceNamespace, iconId, iconUuid) as Icon;
			// Throws if ErrorImage is null because the error picture is not embedded.
			if (icon != null) {
				return icon;
			}
			using (Bitmap errorImage = ErrorImage) {
				return IconFromBitmap(errorImage);
			}
		}

		[DllImport("user32.dll")]
		private static extern bool DestroyIcon(IntPtr hIcon);

		private static Icon IconFromBitmap(Bitmap bitmap) {
			IntPtr hicon = bitmap.GetHicon();
			try {
				using (Icon temp = Icon.FromHandle(hicon)) {
					return (Icon)temp.Clone();
				}
			} finally {
				DestroyIcon(hicon);
			}
		}

		/// <summary>
		/// Retrieves an icon from the storage depot
		/// </summary>
		/// <param name="resourceNamespace">The namespace where the resouce  is located e.g. Language name (required)</param>
		/// <param name="iconId">The unique Id of the resource that needs to be querried (required)</param>
		/// <param name="iconUuid">An optional Uuid that will be used to version the resource (recommended)</param>
		/// <param name="metaInformation">Some meta information that you usually need when translating and editing the resource (required)</param>
		/// <returns></returns>
		public Icon GetIcon(string resourceNamespace, string iconId, string iconUuid, string metaInformation) {
			return this.GetIcon(resourceNamespace, iconId, iconUuid);
		}

		#endregion

		#region IResourceObjectManager Members

		/// <summary>
		/// Retrieves any type of object from the storage depot
		/// </summary>
		/// <param name="resourceNamespace">The namespace where the resouce  is located e.g. Language name (required)</param>
		/// <param name="objectId">The unique Id of the resource that needs to be querried (required)</param>
		/// <returns>An object from the storage depot</returns>
		public object GetObject(string resourceNamespace, string objectId) {
			return this.GetObject(resourceNamespace, objectId, "*none*");
		}

		/// <summary>
		/// Retrieves any type of object from the storage depo
		/// </summary>
		/// <param name="resourceNamespace">The namespace where the resouce  is located e.g. Language name (required)</param>
		/// <param name="objectId">The unique Id of the resource that needs to be querried (required)</param>
		/// <param name="objectUuid">An optional Uuid that will be used to version the resource (recommended)</param>
		/// <returns>An object from the storage depot</returns>
		public object GetObject(string resourceNamespace, string objectId, string objectUuid) {
			return this._parent.GetObject(this._currentCulture.CurrentCulture, resourceNamespace, objectId, objectUuid);
		}

		/// <summary>
		/// Retrieves any type of object from the storage depot
		/// </summary>
		/// <param name="resourceNamespace">The namespace where the resouce  is located e.g. Language name (required)</param>
		/// <param name="objectId">The unique Id of the resource that needs to be querried (required)</param>
		/// <param name="objectUuid">An optional Uuid that will be used to version the resource (recommended)</param>
		/// <param name="metaInformation">Some meta information that you usually need when translating and editing the resource (required)</param>
		/// <returns>The resource object</returns>
		public object GetObject(string resourceNamespace, string objectId, string objectUuid, string metaInformation) {
			return this.GetObject(resourceNamespace, objectId, objectUuid);
		}

		#endregion

		#region IResourceStorageManager Members

		/// <summary>
		/// Saves a resource into a new file in the Windows Temp folder and returns a FileInfo object which references that file.<br/>
		/// The temporary filename is the ResourceId.
		/// </summary>
		/// <param name="resourceNamespace">The namespace where the resource is located e.g. Language name (required)</param>
		/// <param name="resourceId">The unique Id of the resource that needs to be querried (required)</param>
		/// <returns>A FileInfo object referencing the file that was created</returns>
		public FileInfo SaveResourceToTempFolder(string resourceNamespace, string resourceId) {
			// The file is named after resourceId, so saving the same id again overwrites the
			// earlier file.
			return this.SaveResourceToPath(Path.GetTempPath(), resourceNamespace, resourceId, "*none*");
		}

		/// <summary>
		/// Save a libary resource into a new file in the Windows Temp folder and returns a FileInfo object which references that file. The temporary filename is the ResourceId.
		/// </summary>
		/// <param name="resourceNamespace">The namespace where the resource is located e.g. Language name (required)</param>
		/// <param name="resourceId">The unique Id of the resource that needs to be querried (required)</param>
		/// <param name="resourceUuid">An optional Uuid that will be used to version the resource (recommended)</param>
		///<returns></returns>
		public FileInfo SaveResourceToTempFolder(string resourceNamespace, string resourceId, string resourceUuid) {
			return this.SaveResourceToPath(Path.GetTempPath(), resourceNamespace, resourceId, resourceUuid);
		}

		/// <summary>
		/// Saves a resource into a new file in the Windows Temp folder and returns a FileInfo object which references that file.<br/>
		/// The temporary filename is the ResourceId
		/// </summary>
		/// <param name="resourceNamespace">The namespace where the resource is located e.g. Language name (required)</param>
		/// <param name="resourceId">The unique Id of the resource that needs to be querried (required)</param>
		/// <param name="resourceUuid">An optional Uuid that will be used to version the resource (recommended)</param>
		/// <param name="metaInformation">Some meta information that you usually need when translating and editing the resource (required)</param>
		/// <returns>A FileInfo object referencing the file that was created</returns>
		public FileInfo SaveResourceToTempFolder(string resourceNamespace, string resourceId, string resourceUuid, string metaInformation) {
			return this.SaveResourceToPath(Path.GetTempPath(), resourceNamespace, resourceId, resourceUuid);
		}

		/// <summary>
		/// Saves a resource into a new file in the folder targetPath, named after the ResourceId, and returns a FileInfo object which references that file.
		/// </summary>
		/// <param name="targetPath">The path where the resource will be saved to</param>
		/// <param name="resourceNamespace">The namespace where the resource is located e.g. Language name (required)</param>
		/// <param name="resourceId">The unique Id of the resource that needs to be querried (required)</param>
		/// <returns>A FileInfo object referencing the file that was created</returns>
		public FileInfo SaveResourceToPath(string targetPath, string resourceNamespace, string resourceId) {
			return this.SaveResourceToPath(targetPath, resourceNamespace, resourceId, "*none*");
		}

		/// <summary>
		/// Saves a resource into a new file in the folder targetPath, named after the ResourceId, and returns a FileInfo object which references that file.
		/// </summary>
		/// <param name="targetPath">The path where the resource will be saved to</param>
		/// <param name="resourceNamespace">The namespace where the resource is located e.g. Language name (required)</param>
		/// <param name="resourceId">The unique Id of the resource that needs to be querried (required)</param>
		/// <param name="resourceUuid">An optional Uuid that will be used to version the resource (recommended)</param>
		/// <returns>A FileInfo object referencing the file that was created</returns>
		public FileInfo SaveResourceToPath(string targetPath, string resourceNamespace, string resourceId, string resourceUuid) {
			DbC.Require(typeof(ResourceManager), !string.IsNullOrEmpty(targetPath), "'TargetPath' must not be empty!");
			// resourceId becomes the file name, so it must be a valid file name; a null id makes
			// Path.Combine throw.
			return this.SaveResourceToFile(Path.Combine(targetPath, resourceId), resourceNamespace, resourceId, resourceUuid);
		}

		/// <summary>
		/// Saves a resource into a new file in the folder targetPath, named after the ResourceId, and returns a FileInfo object which references that file.
		/// </summary>
		/// <param name="targetPath">The path where the resource will be saved to</param>
		/// <param name="resourceNamespace">The namespace where the resource is located e.g. Language name (required)</param>
		/// <param name="resourceId">The unique Id of the resource that needs to be querried (required)</param>
		/// <param name="resourceUuid">An optional Uuid that will be used to version the resource (recommended)</param>
		/// <param name="metaInformation">Some meta information that you usually need when translating and editing the resource (required)</param>
		/// <returns>A FileInfo object referencing the file that was created</returns>
		public FileInfo SaveResourceToPath(string targetPath, string resourceNamespace, string resourceId, string resourceUuid, string metaInformation) {
			return this.SaveResourceToPath(targetPath, resourceNamespace, resourceId, resourceUuid);
		}

		/// <summary>
		/// Saves a resource into the file targetFile and returns a FileInfo object which references that file.
		/// </summary>
		/// <param name="targetFile">The path of the file the resource is saved to</param>
		/// <param name="resourceNamespace">The namespace where the resourceis located e.g. Language name (required)</param>
		/// <param name="resourceId">The unique Id of the resource that needs to be querried (required)</param>
		/// <returns></returns>
		public FileInfo SaveResourceToFile(string targetFile, string resourceNamespace, string resourceId) {
			return this.SaveResourceToFile(targetFile, resourceNamespace, resourceId, "*none*");
		}

		/// <summary>
		/// Saves a resource into the file targetFile and returns a FileInfo object which references that file.
		/// </summary>
		/// <param name="targetFile">The path of the file the resource is saved to</param>
		/// <param name="resourceNamespace">The namespace where the resourceis located e.g. Language name (required)</param>
		/// <param name="resourceId">The unique Id of the resource that needs to be querried (required)</param>
		/// <param name="resourceUuid">An optional Uuid that will be used to version the resource (recommended)</param>
		/// <returns></returns>
		public FileInfo SaveResourceToFile(string targetFile, string resourceNamespace, string resourceId, string resourceUuid) {
			DbC.Require(typeof(ResourceManager), !string.IsNullOrEmpty(targetFile), "'TargetFile' must not be empty!");

			FileInfo fileInfo = new FileInfo(targetFile);
			object y =
				this._parent.GetObject(
					this._currentCulture.CurrentCulture,
					resourceNamespace,
					resourceId,
					resourceUuid);

			// A missing resource fails the contract assertion here, before any file is created.
			DbC.Assert(this, y != null, new LazyString("Failed to load '", resourceId, "' or '", resourceNamespace, "'!"));

			// Images are saved with Image.Save in the format it picks for the given path; byte
			// arrays are written raw.
			if (y is Image) {
				(y as Image).Save(fileInfo.FullName);
			} else if (y is byte[]) {
				// FileMode.Create truncates an existing file. If Write throws, the stream is left
				// open until finalization.
				FileStream fileStream = new FileStream(fileInfo.FullName, FileMode.Create, FileAccess.Write);
				fileStream.Write(y as byte[], 0, (y as byte[]).Length);
				fileStream.Close();
			} else {
				// Any other resource type fails the contract, but the FileInfo would still be
				// returned if DbC.Fail does not throw.
				DbC.Fail(this, "Unsupported ResourceObject type!");
			}
			return fileInfo;
		}


		/// <summary>
		/// Saves a resource into the file targetFile and returns a FileInfo object which references that file.
		/// </summary>
		/// <param name="targetFile">The path of the file the resource is saved to</param>
		/// <param name="resourceNamespace">The namespace where the resourceis located e.g. Language name (required)</param>
		/// <param name="resourceId">The unique Id of the resource that needs to be querried (required)</param>
		/// <param name="resourceUuid">An optional Uuid that will be used to version the resource (recommended)</param>
		/// <param name="metaInformation">Some meta information that you usually need when translating and editing the resource (required)</param>
		public FileInfo SaveResourceToFile(string targetFile, string resourceNamespace, string resourceId, string resourceUuid, string metaInformation) {
			return this.SaveResourceToFile(targetFile, resourceNamespace, resourceId, resourceUuid);
		}

		#endregion

		#region EmbeddedResource

		/// <summary>
		/// Returns the embedded resource from the calling assembly with the resource name "resourceName"
		/// </summary>
		/// <param name="resourceName">the name of the embedded resource</param>
		/// <returns><see cref="Stream"/> object containing the resource</returns>
		public static Stream GetEmbeddedResourceFromAssembly(String resourceName) {
			// GetCallingAssembly is read here, inside the public overload, so it names the
			// caller's assembly and not this one.
			return GetEmbeddedResourceFromAssembly(Assembly.GetCallingAssembly(), resourceName);
		}

		/// <summary>
		/// Returns the embedded resource from the specified type's containing assembly.
		/// </summary>
		/// <param name="typeDefinedInResourceAssembly">the type defined in the assembly containing the resource</param>
		/// <param name="resourceName">the name of the embedded resource</param>
		/// <returns><see cref="Stream"/> object containing the resource</returns>
		public static Stream GetEmbeddedResourceFromAssembly(Type typeDefinedInResourceAssembly, String resourceName) {
			return GetEmbeddedResourceFromAssembly(typeDefinedInResourceAssembly.Assembly, resourceName);
		}

		/// <summary>
		/// Returns the embedded resource from the specified assembly.
		/// </summary>
		/// <param name="resourceAssembly">the Assembly containing the resource</param>
		/// <param name="resourceName">the name of the embedded resource</param>
		/// <returns><see cref="Stream"/> object containing the resource</returns>
		public static Stream GetEmbeddedResourceFromAssembly(Assembly resourceAssembly, String resourceName) {
			// An exact manifest name is tried first; otherwise the first name ending with
			// resourceName is used, so short names can match the wrong resource.
			Stream resource = resourceAssembly.GetManifestResourceStream(resourceName);
			if (resource == null) {
				String[] resources = resourceAssembly.GetManifestResourceNames();
				foreach (String file in resources) {
					if (file.EndsWith(resourceName)) {
						resource = resourceAssembly.GetManifestResourceStream(file);
						break;
					}
				}
			}
			// Null when nothing matches; the text and save helpers below then fail with an
			// exception.
			return resource;
		}
		/// <summary>
		/// Returns the text of the embedded resource from the specified assembly.
		/// </summary>
		/// <param name="resourceAssembly">the Assembly containing the resource</param>
		/// <param name="resourceName">the name of the embedded resource</param>
		/// <returns>the text contained in the resource</returns>
		public static String GetEmbeddedTextFromAssembly(Assembly resourceAssembly, String resourceName) {
			Stream resource = GetEmbeddedResourceFromAssembly(resourceAssembly, resourceName);
			// The reader is never disposed, so the resource stream stays open until finalization.
			StreamReader reader = new StreamReader(resource);
			return reader.ReadToEnd();
		}

		/// <summary>
		/// Saves the resource "resourceName" to file "targetFilename" located in the current user's
		/// temp directory. This routine works only for resources that are stored in the executing (calling) assembly.
		/// </summary>
		/// <param name="resourceName">the resource to save</param>
		/// <param name="targetFilename">file thee resource is saved to</param>
		/// <returns><see cref="FileInfo"/> object for the file that was created</returns>
		public static FileInfo SaveEmbeddedResourceFromAssembly(String resourceName, String targetFilename) {
			// The calling assembly is captured here for the same reason as in
			// GetEmbeddedResourceFromAssembly.
			return SaveEmbeddedResourceFromAssembly(Assembly.GetCallingAssembly(), resourceName, targetFilename, Path.GetTempPath());
		}

		/// <summary>
		/// Saves the resource "resourceName" to file "targetFilename" located in the current user's
		/// temp directory.
		/// </summary>
		/// <param name="typeDefinedInResourceAssembly">the type defined in the assembly containing the resource</param>
		/// <param name="resourceName">the resource to save</param>
		/// <param name="targetFilename">file thee resource is saved to</param>
		/// <returns><see cref="FileInfo"/> object for the file that was created</returns>
		public static FileInfo SaveEmbeddedResourceFromAssembly(Type typeDefinedInResourceAssembly, String resourceName, String targetFilename) {
			return SaveEmbeddedResourceFromAssembly(typeDefinedInResourceAssembly.Assembly, resourceName, targetFilename, Path.GetTempPath());
		}
		/// <summary>
		/// Saves the resource "resourceName" to file "targetFilename" located in the current user's
		/// temp directory.
		/// </summary>
		/// <param name="resourceAssembly">the Assembly containing the resource</param>
		/// <param name="resourceName">the resource to save</param>
		/// <param name="targetFilename">file thee resource is saved to</param>
		/// <returns><see cref="FileInfo"/> object for the file that was created</returns>
		public static FileInfo SaveEmbeddedResourceFromAssembly(Assembly resourceAssembly, String resourceName, String targetFilename) {
			return SaveEmbeddedResourceFromAssembly(resourceAssembly, resourceName, targetFilename, Path.GetTempPath());
		}

		/// <summary>
		/// Saves the resource "resourceName" to file "targetFilename" located in the directory
		/// "targetPath". This routine works only for resources that are stored in the executing (calling) assembly.
		/// </summary>
		/// <param name="resourceName">the resource to save</param>
		/// <param name="targetFilename">file thee resource is saved to</param>
		/// <param name="targetPath">the directory the file is created in</param>
		/// <returns><see cref="FileInfo"/> object for the file that was created</returns>
		public static FileInfo SaveEmbeddedResourceFromAssembly(String resourceName, String targetFilename, String targetPath) {
			return SaveEmbeddedResourceFromAssembly(Assembly.GetCallingAssembly(), resourceName, targetFilename, targetPath);
		}

		/// <summary>
		/// Saves the resource "resourceName" to file "targetFilename" located in the directory
		/// "targetPath".
		/// </summary>
		/// <param name="typeDefinedInResourceAssembly">the type defined in the assembly containing the resource</param>
		/// <param name="resourceName">the resource to save</param>
		/// <param name="targetFilename">file thee resource is saved to</param>
		/// <param name="targetPath">the directory the file is created in</param>
		/// <returns><see cref="FileInfo"/> object for the file that was created</returns>
		public static FileInfo SaveEmbeddedResourceFromAssembly(Type typeDefinedInResourceAssembly, String resourceName, String targetFilename, String targetPath) {
			return SaveEmbeddedResourceFromAssembly(typeDefinedInResourceAssembly.Assembly, resourceName, targetFilename, targetPath);
		}

		/// <summary>
		/// Saves the resource "resourceName" to file "targetFilename" located in the directory
		/// "targetPath".
		/// </summary>
		/// <param name="resourceAssembly">the Assembly containing the resource</param>
		/// <param name="resourceName">the resource to save</param>
		/// <param name="targetFilename">file thee resource is saved to</param>
		/// <param name="targetPath">the directory the file is created in</param>
		/// <returns><see cref="FileInfo"/> object for the file that was created</returns>
		public static FileInfo SaveEmbeddedResourceFromAssembly(Assembly resourceAssembly, String resourceName, String targetFilename, String targetPath) {
			Stream resource = GetEmbeddedResourceFromAssembly(resourceAssembly, resourceName);

			// An existing file of the same name is overwritten.
			FileInfo resourceFile = new FileInfo(Path.Combine(targetPath, targetFilename));
			FileStream output = new FileStream(resourceFile.FullName, FileMode.Create, FileAccess.Write);
			// The stream is copied in 4 KB chunks; for example, a 10,000-byte resource takes three
			// reads of 4096, 4096 and 1808 bytes.
			byte[] buffer = new byte[4096];
			for (;;) {
				int read = resource.Read(buffer, 0, buffer.Length);
				if (read <= 0) {
					break;
				}
				output.Write(buffer, 0, read);
			}
			// Both streams are closed only on success; an exception during the copy leaves them
			// open.
			resource.Close();
			output.Close();
			return resourceFile;
		}
		#endregion

		/// <summary>
		/// Derives from MarshalByRefObject so the culture state can be shared by reference across
		/// remoting boundaries; the lease is kept alive by a sponsor.
		/// </summary>
		private class CurrentCultureKeeper : MarshalByRefObject, IDisposable {
			/// <summary>
			/// Starts from the UI culture of the thread that creates the manager.
			/// </summary>
			public CultureInfo CurrentCulture = CultureInfo.CurrentUICulture;

			public override object InitializeLifetimeService() {
				object result = base.InitializeLifetimeService();

				// A sponsor is registered so the remote lease does not expire while the manager is
				// in use.
				RemoteObjectLifetimeSponsor.RegisterSponsor(result as System.Runtime.Remoting.Lifetime.ILease);

				return result;
			}

			public void Dispose() {
				RemoteObjectLifetimeSponsor.UnregisterSponsor(this);
			}
		}
	}
}
