using UnityEngine;

/// <summary>
/// A pool of effects, the children of this object; a free one is an inactive one.
/// </summary>
public class CreateObjectPooling : MonoBehaviour
{
    public void _ChooseEffect(Vector3 point)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject effect = transform.GetChild(i).gameObject;
            if (!effect.activeSelf)
            {
                effect.transform.position = point;
                effect.SetActive(true);
                return;
            }
        }
    }
}
