namespace BrinoLin.Services.Extension
{
  ///<summary>
  /// This namespace contains interface definitions of protocol specific services,
  /// which are <b>not</b> accessible through the
  /// <see cref="T:CoDIA.Services.Application.Communication.CommunicationService" />
  /// class. CoDIAServices are accessed through a slightly different mechanism as
  /// described in the Service Programming Guide.
  /// Find out more about the concept of a coding hierarchy for accessing service
  /// implementations the topic 'Making calls to CoDIA Services' in the 'Service
  /// Programming Guide'.
  ///</summary>
  /// <exclude />
  public class NamespaceDoc
  {
  }
}
