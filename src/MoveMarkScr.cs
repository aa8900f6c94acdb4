/*
 * On each left click, casts a ray from the mouse through every collider and spawns markPrefab at
 * each hit tagged floor. Dialogue and InteractionPopup disable this component to stop marker
 * placement during conversations.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class MoveMarkScr : MonoBehaviour
{
    [SerializeField] GameObject markPrefab;

    Camera cam;

    private void Start()

    {

        cam = Camera.main;

    }

    private void Update()

    {

        Spawn();

    }

    private void Spawn()

    {

        if (Mouse.current.leftButton.wasPressedThisFrame)

        {

            Ray ray = cam.ScreenPointToRay(Mouse.current.position.ReadValue());

            RaycastHit[] hits;

            // RaycastAll returns every hit, so two floor colliders under the cursor give two
            // markers.
            hits = Physics.RaycastAll(ray);

            for (int i = 0; i < hits.Length; i++)

            {

                RaycastHit hit = hits[i];

                if (hit.transform.tag == "floor")

                {
                    Instantiate(markPrefab, hit.point, Quaternion.identity);
                }
            }



        }

    }

}
