using System;
using System.Drawing;
using System.Linq;
using BrinoLin.Infrastructure.DesignByContract;
namespace BrinoLin.Infrastructure.Localization
{
  /// <summary>
  /// Contains the information of an image defined for localization purposes.
  /// Instances of this type are immutable after their construction.
  /// </summary>
  [Serializable]
  public class LocalizedImage : ICloneable
  {
    /// <summary>
    /// This constant is used to indicate that there should be an EmptyImage with the registered resource namesapce and id.
    /// </summary>
    internal const string EmptyConst = "*none*";

    /// <summary>
    /// This static field contains a LocalizedImage instance which is type compatible to used .net controls but
    /// is containing no image. This instance can be used as default value to e.g. property initialization.
    /// </summary>
    public static readonly LocalizedImage Empty = new LocalizedImage();

    /// <summary>
    /// Holds at least one entry; the single-image members (ResourceNamespace, Id, Uuid) always read
    /// entry 0.
    /// </summary>
    private readonly LocalizedImageEntry[] _images;

    /// <summary>
    /// Initializes the new instance of the LocalizedImage
    /// </summary>
    public LocalizedImage()
      : this(EmptyConst, EmptyConst)
    { }

    /// <summary>
    /// Builds a placeholder of fixed size: namespace and id are *none* and the Uuid carries
    /// "width;height", e.g. 16 and 16 give "16;16", which GetEmptyImage turns into a 16x16 bitmap.
    /// </summary>
    public LocalizedImage(int emptyImageWidth, int emptyImageHeight)
      : this(new LocalizedImageEntry(null, emptyImageWidth, emptyImageHeight))
    { }

    /// <summary>
    /// Initializes the new instance of the LocalizedImage
    /// </summary>
    /// <param name="resourceNamespace">The reference to the namespace in which the image with the specified ID is defined.</param>
    /// <param name="id">The image ID.</param>
    public LocalizedImage(string resourceNamespace, string id)
    {
      // The entry id is null here, and the entry constructor stores it as an empty string, so
      // GetSubImage can only find this entry with an empty identifier.
      _images = new[] { new LocalizedImageEntry(null, resourceNamespace, id, EmptyConst) };
    }

    /// <summary>
    /// Initializes the new instance of the LocalizedImage
    /// </summary>
    /// <param name="resourceNamespace">The reference to the namespace in which the image with the specified ID is defined.</param>
    /// <param name="id">The image ID.</param>
    /// <param name="uuid">Additional settings which can not be submitted by the resourceNamespace and the ID value. 
    /// Its not required to set if a namespace is referenced because the Uuid parameter is used
    /// to quickly access runtime stored image copies without the need for expensive image streaming.
    /// This parameter is mandatory if a LocalizedImage has a null value as resource namespace.</param>
    public LocalizedImage(string resourceNamespace, string id, string uuid)
      : this(resourceNamespace, id)
    {
      // Overwrites the array assigned by the chained constructor, so the entry carries the passed
      // uuid instead of *none*.
      _images = new[] { new LocalizedImageEntry(null, resourceNamespace, id, uuid) };
    }

    /// <summary>
    /// Initializes the new instance of the LocalizedImage
    /// </summary>
    /// <param name="resourceNamespace">The reference to the namespace in which the image with the specified ID is defined.</param>
    /// <param name="id">The image ID.</param>
    /// <param name="uuid">Additional settings which can not be submitted by the resourceNamespace and the ID value. 
    /// Its not required to set if a namespace is referenced because the Uuid parameter is used
    /// to quickly access runtime stored image copies without the need for expensive image streaming.
    /// This parameter is mandatory if a LocalizedImage has a null value as resource namespace.</param>
    /// <param name="metaInfo">A serialized meta data representation of the data in the specified image file.</param>
    public LocalizedImage(string resourceNamespace, string id, string uuid, string metaInfo)
      : this(resourceNamespace, id, uuid)
    { }

    /// <summary>
    /// The array is stored as passed, not copied; changing it afterwards changes this instance
    /// despite the immutability stated above.
    /// </summary>
    public LocalizedImage(params LocalizedImageEntry[] subImages)
    {
      // An empty array would make the namespace, id and uuid getters fail on index 0.
      DbC.Assert(this, subImages.Length != 0, "At least one image has to be inside the subimages parameter array!");
      _images = subImages;
    }

    /// <summary>
    /// Gets the amount of images inside this instances
    /// </summary>
    public int ImageCount
    {
      get { return _images.Length; }
    }

    /// <summary>
    /// Gets the reference to the namespace in which the image with the specified ID is defined.
    /// </summary>
    public string ResourceNamespace
    {
      get { return _images[0].ResourceNamespace; }
    }

    /// <summary>
    /// Gets the image ID.
    /// </summary>
    public string Id
    {
      get { return _images[0].Id; }
    }

    /// <summary>
    /// Gets the (optional) additional information on the image.
    /// </summary>
    public string Uuid
    {
      get { return _images[0].Uuid; }
    }

    /// <summary>
    /// Returns the first entry whose EntryID matches, as a new single-entry image that drops the
    /// entry id.
    /// </summary>
    public LocalizedImage GetSubImage(string subImageIdentifier)
    {
      foreach (var t in _images)
        if (t.EntryID == subImageIdentifier)
          return t.GetLocalizedImage();

      DbC.Fail(this, "Unknown identifier! No subimage has the passed identifier.");
      return new LocalizedImage();
    }

    public bool Contains(string subImageIdentifier)
    {
      return _images.Any(t => t.EntryID == subImageIdentifier);
    }
    /// <summary>
    /// Returns a string representation of this image.
    /// </summary>
    /// <returns>A string that consists of the resource namespace and id.</returns>
    public override string ToString()
    {
      // With one entry the text names that entry alone; with several, the entries are concatenated
      // with no separator between them.
      if (_images.Length == 1)
        return "Localized Image in Namespace: " + ResourceNamespace + ", Id: " + Id + ", Uuid" + Uuid;

      string retVal = "Localized Images:" + Environment.NewLine;
      foreach (var t in _images)
        retVal += "Namespace: " + t.ResourceNamespace + ", Id: " + t.Id + ", Uuid" + t.Uuid;

      return retVal;
    }

    /// <summary>
    /// Determines whether the current instance and the specified object describe the same image.
    /// </summary>
    /// <param name="obj">The instance to compare to the current one.</param>
    /// <returns>True, if the current instance and the specified object describe the same image.</returns>
    public override bool Equals(object obj)
    {
      if (obj == null || (GetType() != obj.GetType()))
        return false;

      LocalizedImage value = (LocalizedImage)obj;
      // Order matters: two instances holding the same entries in a different order are not equal.
      if (value.ImageCount != ImageCount)
        return false;

      for (int i = 0; i < _images.Length; i++)
      {
        if (_images[i].ResourceNamespace != value._images[i].ResourceNamespace ||
            _images[i].Id != value._images[i].Id ||
            _images[i].Uuid != value._images[i].Uuid)
          return false;
      }

      return true;
    }

    /// <summary>
    /// Indicates that the object has to override GetHashCode to be consistent with Equals method.
    /// </summary>
    /// <returns>The hash code generated from the XOR-combination for the hash-codes of the id, resource namespace and uuid.</returns>
    public override int GetHashCode()
    {
      int retVal = 0;
      // XOR ignores order, so it agrees with Equals for equal instances, although reordered
      // entries collide. Entry fields never hold null because the entry constructors replace null
      // with an empty string.
      for (int i = 0; i < _images.Length; i++)
      {
        retVal = retVal ^ _images[i].ResourceNamespace.GetHashCode() ^ _images[i].Id.GetHashCode() ^ _images[i].Uuid.GetHashCode();
      }

      return retVal;
    }

    #region ICloneable Members
    /// <summary>
    /// Clones the current instance.
    /// </summary>
    /// <returns>A clone of the current instance.</returns>
    public object Clone()
    {
      // A shallow copy shares the entry array with the original, which is acceptable only while
      // that array is not modified.
      return MemberwiseClone();
    }
    #endregion

    /// <summary>
    /// Determines weather this image is to be threaded as an empty image.
    /// This is the case when resourceNamespace and the Guid are set using the empty indicator constant (*none*).
    /// </summary>
    /// <returns>True, if this instance is to be threaded as empty image, otherwise false.</returns>
    public bool IsEmpty()
    {
      // True only if every entry is empty, so an image with several placeholder entries still
      // counts as empty.
      for (int i = 0; i < _images.Length; i++)
      {
        if (_images[i].IsEmpty() == false)
          return false;
      }

      return true;
    }

    /// <summary>
    /// Determines whether the passed resource namespace and id both carry the empty indicator constant (*none*).
    /// </summary>
    public static bool IsEmpty(string resourceNamespace, string id)
    {
      return LocalizedImageEntry.IsEmpty(resourceNamespace, id);
    }

    /// <summary>
    /// This method should return an empty image with the indentation set if Ida namespace is *none* and Id is *none*.
    /// We need this method to be able to have fake image entries with set dimensions using Uuid.
    /// </summary>
    /// <returns>An empty image of the image size if namespace and Id are *none* and Uuid is setup correctly.</returns>
    public static Bitmap GetEmptyImage(string resourceNamespace, string id, string uuid)
    {
      return LocalizedImageEntry.GetEmptyImage(resourceNamespace, id, uuid);
    }
  }

  /// <summary>
  /// A value type; default(LocalizedImageEntry) has null fields, unlike the constructed ones, which
  /// replace null with an empty string.
  /// </summary>
  [Serializable]
  public struct LocalizedImageEntry
  {
    private readonly string EntryId;
    public readonly string ResourceNamespace;
    public readonly string Id;
    public readonly string Uuid;

    /// <summary>
    /// Convinience constructor for creating LocalizedImage instances that are used for spacing in dialogs and are initialized with Empty image.
    /// </summary>
    public LocalizedImageEntry(string entryId)
    {
      EntryId = entryId ?? String.Empty;

      ResourceNamespace = LocalizedImage.EmptyConst;
      Id = LocalizedImage.EmptyConst;
      Uuid = LocalizedImage.EmptyConst;
    }

    /// <summary>
    /// Used to describe the lens size of the image which means
    /// it can be used for floating image list entries which are mostly 
    /// not empty but do have a specified space to be shown.
    /// </summary>
    public LocalizedImageEntry(string entryId, int width, int height)
    {
      EntryId = entryId ?? String.Empty;

      ResourceNamespace = LocalizedImage.EmptyConst;
      Id = LocalizedImage.EmptyConst;
      // Encodes the placeholder size as "width;height", the format GetEmptyImage parses back.
      Uuid = width + ";" + height;
    }

    /// <summary>
    /// Initializes the new instance of the LocalizedImage
    /// </summary>
    /// <param name="resourceNamespace">The reference to the namespace in which the image with the specified ID is defined.</param>
    /// <param name="id">The image ID.</param>
    public LocalizedImageEntry(string entryId, string resourceNamespace, string id)
    {
      EntryId = entryId ?? String.Empty;

      ResourceNamespace = resourceNamespace ?? String.Empty;
      Id = id ?? String.Empty;
      Uuid = LocalizedImage.EmptyConst;
    }

    /// <summary>
    /// Initializes the new instance of the LocalizedImage
    /// </summary>
    /// <param name="resourceNamespace">The reference to the namespace in which the image with the specified ID is defined.</param>
    /// <param name="id">The image ID.</param>
    /// <param name="uuid">Additional settings which can not be submitted by the resourceNamespace and the ID value. 
    /// Its not required to set if a namespace is referenced because the Uuid parameter is used
    /// to quickly access runtime stored image copies without the need for expensive image streaming.
    /// This parameter is mandatory if a LocalizedImage has a null value as resource namespace.</param>
    public LocalizedImageEntry(string entryId, string resourceNamespace, string id, string uuid)
      : this(entryId, resourceNamespace, id)
    {
      // Runs after the chained constructor has set Uuid to *none*, and replaces it.
      Uuid = uuid ?? String.Empty;
    }

    /// <summary>
    /// Initializes the new instance of the LocalizedImage
    /// </summary>
    /// <param name="resourceNamespace">The reference to the namespace in which the image with the specified ID is defined.</param>
    /// <param name="id">The image ID.</param>
    /// <param name="uuid">Additional settings which can not be submitted by the resourceNamespace and the ID value. 
    /// Its not required to set if a namespace is referenced because the Uuid parameter is used
    /// to quickly access runtime stored image copies without the need for expensive image streaming.
    /// This parameter is mandatory if a LocalizedImage has a null value as resource namespace.</param>
    /// <param name="metaInfo">A serialized meta data representation of the data in the specified image file.</param>
    public LocalizedImageEntry(string entryId, string resourceNamespace, string id, string uuid, string metaInfo)
      : this(entryId, resourceNamespace, id, uuid)
    { }

    public string EntryID
    {
      get
      {
        return EntryId;
      }
    }

    public LocalizedImage GetLocalizedImage()
    {
      return new LocalizedImage(ResourceNamespace, Id, Uuid);
    }

    public bool IsEmpty()
    {
      return IsEmpty(ResourceNamespace, Id);
    }

    public static bool IsEmpty(string resourceNamespace, string id)
    {
      return resourceNamespace == LocalizedImage.EmptyConst && id == LocalizedImage.EmptyConst;
    }

    public Bitmap GetEmptyImage()
    {
      return GetEmptyImage(ResourceNamespace, Id, Uuid);
    }

    public static Bitmap GetEmptyImage(string resourceNamespace, string id, string uuid)
    {
      if (IsEmpty(resourceNamespace, id) && uuid != null && uuid != LocalizedImage.EmptyConst)
      {
        string[] parts = uuid.Split(';');
        int validationInt1, validationInt2;
        // A Uuid with more or fewer than two parts, or with a non-numeric part, also yields null.
        if (parts != null && parts.Length == 2 && int.TryParse(parts[0], out validationInt1) && int.TryParse(parts[1], out validationInt2))
        {
          return new Bitmap(validationInt1, validationInt2);
        }
      }
      return null;
    }
  }
}
