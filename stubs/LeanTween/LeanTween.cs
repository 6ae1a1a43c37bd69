// Stand-in for the LeanTween library: nothing is drawn, so a fade changes nothing.
using UnityEngine;

public static class LeanTween
{
	public static void alpha(RectTransform rectTrans, float to, float time) { }
}
