// Stand-in for the IDE package's type library vsphpsvcLib: the trial and activation service. A refused
// key or activation is an exception, as COM reports a failed call.
namespace vsphpsvcLib
{
  public interface IVSPhpArm
  {
    int DaysLeft();
    void VerifyKey(string name, string serial);
    void Activate(string name, string serial);
  }
}
