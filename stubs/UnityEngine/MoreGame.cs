// Engine stand-in, the game scene's part: the legacy Animation component that the HUD digits play, and the
// renderer's shadow switches. Drawing is not rebuilt: they hold their values.
namespace UnityEngine
{
	public partial class Component
	{
		public Animation animation => go.GetComponent<Animation>();
	}

	/// <summary>Plays the object's default clip: a change of look only.</summary>
	public partial class Animation : Behaviour
	{
		public bool Play() => isActiveAndEnabled;
	}

	public partial class Renderer
	{
		public bool castShadows = true;
		public bool receiveShadows = true;
	}
}
