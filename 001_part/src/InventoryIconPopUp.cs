/*
 * Pops an icon: it grows at 0.7 and rises at 0.2 per second until its x scale passes 1.2. Then it
 * shrinks at 0.8 and sinks at 0.3 per second, and it is destroyed below 0.6.
 */
using System;
using UnityEngine;

[Serializable]
public class InventoryIconPopUp : MonoBehaviour {

    public float scaling = 0.7f;
    public float dir = 0.2f;

    void Update() {
        transform.localScale = (transform.localScale + ((new Vector3(scaling, scaling, scaling) * Time.deltaTime)));
        Vector3 pos = transform.localPosition;
        pos.y = transform.localPosition.y + (dir * Time.deltaTime);
        transform.localPosition = pos;

        if (transform.localScale.x > 1.2f) {
            scaling = -0.8f;
            dir = -0.3f;
        }
        if (transform.localScale.x < 0.6f)
            Destroy(gameObject);
    }
}
