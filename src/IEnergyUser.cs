/// <summary>
/// A machine told by its EnergyUser whenever its power changes.
/// </summary>
public interface IEnergyUser
{
    void GetEnergy(EnergyUser energyUser);
}
