using System;
using System.Net;
using System.Reflection;
using System.Xml;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Infrastructure.Logging;

namespace PrireLin.Infrastructure.Helper {

  /// <summary>
  /// XmlResolver implementation for resolving embedded xml files.
  ///
  /// The URI must be in the form assembly://unknown/PrireLin.xsd for resolving the embedded resource
  /// PrireLin.xsd inside the namespaces provided via the AddSource-method.
  /// </summary>
  public class EmbeddedResourceXmlResolver : XmlSecureResolver {
    private readonly EmbeddedResourceXmlResolverImpl _impl;

    /// <summary>
    /// Initialization of the class.
    /// </summary>
    public EmbeddedResourceXmlResolver() : this(new EmbeddedResourceXmlResolverImpl()) {}

    /// <summary>
    /// Private so that the same impl instance is handed to the secure base resolver and stays
    /// reachable for AddSource; sources added later are seen through that base.
    /// </summary>
    private EmbeddedResourceXmlResolver(EmbeddedResourceXmlResolverImpl impl) : base(impl, string.Empty) {
      _impl = impl;
    }

    /// <summary>
    /// Add an assembly and base-namespace as an embedded resource source.
    /// The retrieval prefix "assembly://" will be used.
    /// </summary>
    /// <param name="assy">Assembly.</param>
    /// <param name="baseNamespace">Namespace of the embedded resources, eg. me.og.assy.Resources</param>
    public void AddSource(Assembly assy, string baseNamespace) {
      _impl.AddSource(assy, baseNamespace);
    }
  }

  internal class EmbeddedResourceXmlResolverImpl : XmlResolver {
    private readonly System.Collections.ArrayList _sources;

    public EmbeddedResourceXmlResolverImpl() {
      _sources = new System.Collections.ArrayList();
    }

    /// <summary>
    /// Add an assembly and base-namespace as an embedded resource source.
    /// The retrieval prefix "assembly://" will be used.
    /// </summary>
    /// <param name="assy">Assembly.</param>
    /// <param name="baseNamespace">Namespace of the embedded resources, eg. me.og.assy.Resources</param>
    public void AddSource(Assembly assy, string baseNamespace) {

      // preconditions
      DbC.RequireParameterNotNull(this, assy);
      DbC.RequireParameterNotNull(this, baseNamespace);

      // The dot is appended here, so baseNamespace must be passed without a trailing dot. Sources
      // are searched in the order they were added.
      _sources.Add(new Source(assy, baseNamespace + "."));
    }

    /// <summary>
    /// Maps a URI to an object that contains the actual resource.
    /// </summary>
    /// <param name="absoluteUri">The URI returned by <see cref="ResolveUri">ResolveUri()</see>.</param>
    /// <param name="role">The current version does not use this parameter when resolving URIs. This is provided for future extensibility purposes.
    /// For example, this can be mapped to the xlink:role and used as an implementation specific argument in other scenarios.
    /// </param>
    /// <param name="ofObjectToReturn">The type of object to return. The current version only returns XmlNodeReader objects.</param>
    public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn) {

      string resourceName = absoluteUri.LocalPath.Remove(0, 1);
      System.IO.Stream data;
      // The first source whose assembly holds the resource wins, and its stream is returned.
      foreach (Source source in _sources) {
        data = ResourceManager.GetEmbeddedResourceFromAssembly(source.Assy, source.BaseNamespace + resourceName);
        if (data != null)
          return data;
      }

      // Null when no registered source holds the resource, including when no source was added.
      return null;
    }

    /// <summary>
    /// Creates a URI of an embedded resource from the base URI and relative URI.
    /// </summary>
    /// <param name="baseUri">The base URI used to resolve the relative URI.</param>
    /// <param name="relativeUri">The URI to resolve.
    /// The URI can be absolute or relative. If the value passed in is absolute,
    /// the method uses that value to create the URI of the embedded resource, ignoring
    /// the base URI. If the method is passed a relative URI, it uses the base URI
    /// to get a DLL assembly name to create an absolute URI.</param>
    public override Uri ResolveUri(Uri baseUri, string relativeUri) {

      DbC.RequireParameterNotNull(this, relativeUri);
      LogTrace.Method.Enter(this, "ResolveUri", baseUri, relativeUri);

      return new Uri(new Uri("assembly://unknown"), relativeUri);
    }

    /// <summary>
    /// Sets the credentials used to authenticate HTTP requests.
    /// </summary>
    public override ICredentials Credentials {
      set {
        DbC.Assert(this, !(value == null), "Value cannot be null");
        DbC.Fail(this, "not implemented");
      }
    }
  }

  /// <summary>
  /// Immutable pair of an assembly and a namespace prefix; as built by AddSource, the prefix ends
  /// with a dot.
  /// </summary>
  internal class Source {
    private readonly string _baseNamespace;
    private readonly Assembly _assy;

    public Source(Assembly assy, string baseNamespace) {

      DbC.RequireParameterNotNull(this, assy);
      DbC.RequireParameterNotNull(this, baseNamespace);

      _assy = assy;
      _baseNamespace = baseNamespace;
    }

    public string BaseNamespace {
      get {
        return _baseNamespace;
      }
    }
    public Assembly Assy {
      get {
        return _assy;
      }
    }
  }
}
