/*
 * Three load options, named for how many frames load first: none, one, or all.
 */
using UnityEngine;

namespace zneGIF
{
	public enum LOAD_METHOD
	{
		NO_FRAME_AT_FIRST,
		ONE_FRAME_AT_FIRST,
		ALL_FRAME_AT_FIRST,
	}
}
