/// <summary>
/// CreateExploadEffectで出すエフェクト番号(MasterEffectのID)
/// </summary>
public static class EFFECT_TYPE
{
	public const int BOSS_DESTORY = 5;	// EXPLOAD_2 ボス部位破壊
}
