/// <summary>
/// Ignores all damage: HP stays unchanged and SetDamage always returns 100.
/// </summary>
public class FSMStandObject : FSMObject
{
    public override float SetDamage(BigInteger damage, string damagetext)
    {
        return 100.0f;
    }
}
