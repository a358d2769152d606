/*
 * Animator state behaviour with no overridden callbacks.
 */
using UnityEngine;
namespace STRIPPER{
	public class BounsGameOPenOver : StateMachineBehaviour {
	}
}
