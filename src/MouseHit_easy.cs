/*
 * A single-layout version of the block-clearing logic. Start spawns a 9 by 5 grid of ordinary and
 * hinged blocks, and FixedUpdate casts a ray from the main camera through the pointer on each
 * physics step to release them. Ordinary blocks count on first touch and hinged ones after 50
 * touching steps break their joint; reaching cube_num drops three walls and sets
 * Manager.Complete_flag. Its statics are separate from MouseHit's even where the names match, and
 * it keeps no timer, score text or serial output.
 */
using UnityEngine;

public class MouseHit_easy : MonoBehaviour
{
    int i;
    int j;
    public GameObject original;
    public GameObject original_cyl;
    public int object_num;
    /// <summary>
    /// Static and replaced on each Start; separate from MouseHit.Cubes.
    /// </summary>
    public static GameObject[,] Cubes;
    private int[,] Dangle_flag;
    private int[,] break_count;
    GameObject selectedObject;
    public static int clear_count;
    GameObject[] cubeObjects;
    public static int cube_num;
    public AudioClip SE;
    public GameObject wall1;
    public GameObject wall2;
    public GameObject wall3;
    public GameObject Cube_point;
    public GameObject picture;
    GameObject[,] Cube_points;

    public static int stagenum;
    public GameObject Gobj;
    // Start is called before the first frame update
    void Start()
    {
        clear_count = 0;
        // Creates an empty object in the scene so selectedObject starts non-null; FixedUpdate
        // replaces it or sets it to null on the first step.
        selectedObject = new GameObject();
        break_count = new int[100, 100];
        Dangle_flag = new int[100, 100];
        Cubes = new GameObject[100, 100];
        Cube_points = new GameObject[100, 100];

        // Same 9 x 5 layout and spacing as MouseHit's stage 0, where a roll of 2 (1 chance in 12)
        // picks a hinged block.
        for (i = 0; i < 9; i++)
        {
            for (j = 0; j < 5; j++)
            {
                Dangle_flag[i, j] = Random.Range(0, 12);
                if (Dangle_flag[i, j] == 2)
                {
                    Cubes[i, j] = Instantiate(original_cyl);
                    // Hinged blocks here sit at z -0.06 and keep the prefab's material.
                    Cubes[i, j].transform.Translate(i * 2.1f + 10.7f, -j * 1.8f + 1.4f, -0.06f);
                    Cube_points[i, j] = Instantiate(Cube_point);
                    Cube_points[i, j].transform.Translate(i * 2.1f + 10.7f, -j * 1.8f + 1.4f, 0.0f);
                    Cube_points[i, j].transform.parent = picture.transform;
                    // Draws 0, 1 or 2 to choose the hinge anchor.
                    int choice = Random.Range(0, 3);
                    if (choice == 0)
                    {
                        Cubes[i, j].GetComponent<HingeJoint>().anchor = new Vector3(-0.6f, 0.4f, 0);
                    }
                    if (choice == 1)
                    {
                        Cubes[i, j].GetComponent<HingeJoint>().anchor = new Vector3(-0.6f, 0.4f, 0);
                    }
                    if (choice == 2)
                    {
                        Cubes[i, j].GetComponent<HingeJoint>().anchor = new Vector3(-0.6f, 0.4f, 0);
                    }
                }
                else
                {
                    Cubes[i, j] = Instantiate(original);
                    Cubes[i, j].transform.Translate(i * 2.1f + 10.7f, -j * 1.8f + 1.4f, -0.01f);
                    Cube_points[i, j] = Instantiate(Cube_point);
                    Cube_points[i, j].transform.Translate(i * 2.1f + 10.7f, -j * 1.8f + 1.4f, -0.0f);
                    Cube_points[i, j].transform.parent = picture.transform;
                }
            }
        }

        // Taken after all clones exist, so it counts the 45 new blocks plus any other active
        // object tagged Cube.
        cubeObjects = GameObject.FindGameObjectsWithTag("Cube");
        // Derived rather than fixed: two is subtracted from the tagged count, so 47 tagged objects
        // give a cube_num of 45. Adding or removing other Cube-tagged objects in the scene shifts
        // the clear target.
        cube_num = cubeObjects.Length - 2;
    }
    //FixedUpdate is called on time
    void FixedUpdate()
    {
        
        //RaycastHit is output structure
        RaycastHit hit;
        float maxDistance = 1000f;
        
        //camera view port
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, maxDistance))
        {
            // click!
         
            if (hit.collider.gameObject.tag == "Cube")
            {
                // Hit handling matches MouseHit's stage 0 without score text or serial output; the
                // collider needs a Rigidbody.
                selectedObject = hit.collider.gameObject;
                if (selectedObject.name != "Cube_cylin_easy(Clone)")
                {
                    // Counted once while gravity is still off; turning it on below prevents a
                    // recount.
                    if (hit.rigidbody.useGravity == false)
                    {
                        clear_count = clear_count + 1;
                        GetComponent<AudioSource>().PlayOneShot(SE);

                        if (clear_count == cube_num)
                        {
                            wall1.GetComponent<Rigidbody>().useGravity = true;
                            wall1.GetComponent<Rigidbody>().isKinematic = false;

                            wall2.GetComponent<Rigidbody>().useGravity = true;
                            wall2.GetComponent<Rigidbody>().isKinematic = false;

                            wall3.GetComponent<Rigidbody>().useGravity = true;
                            wall3.GetComponent<Rigidbody>().isKinematic = false;

                            Manager.Complete_flag = 1;
                        }
                    }
                    hit.rigidbody.useGravity = true;
                    hit.rigidbody.isKinematic = false;
                }
                else
                {
                    hit.rigidbody.useGravity = true;
                    hit.rigidbody.isKinematic = false;
                    // The tally is kept per block on its Cubes_manager and rises on every fixed
                    // step the pointer rests on the block.
                    selectedObject.GetComponent<Cubes_manager>().break_count += 1 ;
                    if(selectedObject.GetComponent<Cubes_manager>().break_count < 50)
                    {
                        Gobj.GetComponent<Rigidbody>().position = selectedObject.GetComponent<Rigidbody>().position;
                    }
                    else
                    {
                        Gobj.GetComponent<Rigidbody>().position = new Vector3(100, 100, 100);
                    }

                    // Step 50 exactly breaks the joint and counts the block once; Gobj was parked
                    // away on this same step.
                    if (selectedObject.GetComponent<Cubes_manager>().break_count == 50)
                    {
                        selectedObject.GetComponent<HingeJoint>().breakForce = 0;
                        clear_count = clear_count + 1;
                        GetComponent<AudioSource>().PlayOneShot(SE);

                        if (clear_count == cube_num)
                        {
                            wall1.GetComponent<Rigidbody>().useGravity = true;
                            wall1.GetComponent<Rigidbody>().isKinematic = false;

                            wall2.GetComponent<Rigidbody>().useGravity = true;
                            wall2.GetComponent<Rigidbody>().isKinematic = false;

                            wall3.GetComponent<Rigidbody>().useGravity = true;
                            wall3.GetComponent<Rigidbody>().isKinematic = false;

                            Manager.Complete_flag = 1;
                        }
                    }
                }
            }
            else
            {
                // Not a block, so Gobj is parked and the selection dropped.
                Gobj.GetComponent<Rigidbody>().position = new Vector3(100, 100, 100);
                selectedObject = null;
            }
        }
        else
        {
            Gobj.GetComponent<Rigidbody>().position = new Vector3(100, 100, 100);
            selectedObject = null;
        }
    }
}
