/*
 * Hides the system cursor and moves this object to the mouse's world position every frame, at z
 * zero.
 */
using UnityEngine;

public class TitelCursor : MonoBehaviour {
    void Start()
    {
        Cursor.visible = false;
    }
    void Update()
    {
        Vector3 mousepos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        transform.position = new Vector3(mousepos.x, mousepos.y, 0);
    }
}
