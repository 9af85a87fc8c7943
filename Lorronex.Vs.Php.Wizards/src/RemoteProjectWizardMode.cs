/*
 * Two wizard modes, Remote and Import, with fixed values 0 and 1.
 */
namespace Lorronex.Vs.Php.Wizards
{
    public enum RemoteProjectWizardMode
    {
        Remote = 0,
        Import = 1,
    }
}
