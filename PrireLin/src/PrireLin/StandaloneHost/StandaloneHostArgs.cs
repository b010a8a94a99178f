/*
 * Holds the command-line switch strings for the standalone host as constants; the private
 * constructor keeps the class from being instantiated.
 */
namespace PrireLin.StandaloneHost
{
   public sealed class StandaloneHostArgs
   {
      private StandaloneHostArgs() { }

      public const string Persistency = "-persistency";
      public const string Gui = "-gui";
      public const string NoPrivateDialogs = "-noprivatedialogs";
      public const string Maximize = "-maximize";
      public const string Remoting = "-remoting";
   }
}
