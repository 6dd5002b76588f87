/*
 * Each frame, turns this object so that its forward axis points at the target's current position.
 */
using UnityEngine;

//ターゲットの方向を向かせる
public class Font_rotate : MonoBehaviour
{
    public GameObject target;
    private Vector3 position;

    void Update()
    {
        position = target.transform.position;
        transform.LookAt(position);
    }
}
