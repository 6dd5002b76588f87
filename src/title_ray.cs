/*
 * Each frame casts a ray from this object's camera through the pointer, kept within the screen,
 * and sets the BrickAnimation trigger on the Animator of every hit object on layer 10.
 */
using UnityEngine;

public class title_ray : MonoBehaviour
{
    Camera camera;

    void Start()
    {
        camera = GetComponent<Camera>();
    }

    void Update()
    {
        Vector2 position = Input.mousePosition;
        // Clamping keeps a pointer outside the window from producing a ray beyond the screen
        // edges.
        position.x = Mathf.Clamp(position.x, 0, Screen.width);
        position.y = Mathf.Clamp(position.y, 0, Screen.height);
        Ray ray = camera.ScreenPointToRay(position);
        Debug.DrawRay(ray.origin, ray.direction * 100);

        // RaycastAll returns every collider along the ray, not only the nearest, so objects lined
        // up behind one another are all triggered.
        RaycastHit[] hits = Physics.RaycastAll(ray);

        foreach (var hit in hits)
        {
            Debug.Log(hit.collider.gameObject.layer);
            if (hit.collider.gameObject.layer == 10)
            {
                hit.collider.gameObject.GetComponent<Animator>().SetTrigger("BrickAnimation");
                Debug.Log(hit.collider.gameObject.transform.position);
            }
        }
    }
}
