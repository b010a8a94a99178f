/*
 * Extends the progress-status command container with one extra Start command that data access may
 * write.
 */
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.DefaultTrees;

namespace Zenlavex.Components.DeviceModel.Container
{
    public class FirmwareDownloadProgressContainer : ProgessStatusCommandContainer
    {
        [DAWritable]
        [NoConstraints]
        public CommandDataObject Start;
    }
}
