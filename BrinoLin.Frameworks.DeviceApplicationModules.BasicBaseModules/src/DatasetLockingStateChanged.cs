/*
 * Callback signature that carries the dataset lock state after a lock attempt.
 */
namespace BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules
{
    public delegate void DatasetLockingStateChanged(bool isLocked);
}
