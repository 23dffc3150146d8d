// Stand-in for the Spine runtime (spine-unity 2.x): SkeletonAnimation with the members the game uses.
// No skeleton is loaded or drawn.
using UnityEngine;

namespace Spine {
	// The runtime's namespace, which the game imports.
	internal class Runtime { }
}

public class SkeletonAnimation : MonoBehaviour {
	// The animation the skeleton plays.
	public string AnimationName { get; set; }

	// Rebuilds the skeleton in the runtime; here there is nothing to rebuild.
	public void Reset() { }
}
