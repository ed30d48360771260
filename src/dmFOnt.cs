/*
 * Holds inspector-assigned text labels, a font and a transform, with no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
public class dmFOnt : MonoBehaviour {

	public Text[] text;
	public Font font;
	[SerializeField]
	private Transform trans;

}
