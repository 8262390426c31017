/*
 * Event signature used to notify about a progress control.
 */
namespace DesignProgress
{
    public delegate void VProgressBoxStdEventHandler(VProgressControl Source);
}
