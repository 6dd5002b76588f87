/*
 * Builds a grid of blocks for the selected stage, then on every physics step casts a ray from the
 * main camera through the mouse pointer and knocks down whatever block it touches. Start lays out
 * the grid, stores how many blocks must be cleared in cube_num and fills the on-screen texts.
 * FixedUpdate runs the timer and applies hits. Ordinary blocks clear the first time they are
 * touched, while hinged blocks must be touched for a set number of steps before their joint
 * breaks. clear_count and cube_num are static, and reaching cube_num drops three walls and sets
 * Manager.Complete_flag, which freezes the timer.
 */
using HeatMap_Calc;
using UnityEngine;
using TMPro;

public class MouseHit : MonoBehaviour
{
    /// <summary>
    /// These are fields rather than locals, so Start's loops leave them at the grid's column and
    /// row counts, for example 9 and 5 on stage 0.
    /// </summary>
    int i;
    int j;
    /// <summary>
    /// Placed on each hovered hinged block while it is still being worked on, and parked at
    /// (100,100,100) at all other times.
    /// </summary>
    public GameObject Gobj;
    /// <summary>
    /// Indexed by stagenum, so entries 0, 1 and 2 are read by the three layouts in Start.
    /// </summary>
    public GameObject[] original;
    /// <summary>
    /// Hinged-block prefabs, also indexed by stagenum; their clone names must match the names
    /// FixedUpdate compares against, or their blocks are handled as ordinary ones.
    /// </summary>
    public GameObject[] original_cyl;
    public int object_num;
    /// <summary>
    /// Spawned blocks indexed [column,row]; static, so it is readable as MouseHit.Cubes and is
    /// replaced on each Start. At 100x100 it covers the largest layout of 24x15.
    /// </summary>
    public static GameObject[,] Cubes;
    /// <summary>
    /// Random roll per cell in the range 0 to 11; the value 2 selects a hinged block.
    /// </summary>
    private int[,] Dangle_flag;
    private int[,] break_count;
    GameObject[] cubeObjects;
    /// <summary>
    /// Blocks cleared so far; reset in Start and compared with cube_num after every clear.
    /// </summary>
    public static int clear_count;
    /// <summary>
    /// Number of blocks to clear, equal to the cell count of the chosen grid including hinged
    /// blocks: 45, 136 or 360.
    /// </summary>
    public static int cube_num;
    public GameObject Det;
    /// <summary>
    /// Played once per cleared block through this object's AudioSource.
    /// </summary>
    public AudioClip SE;
    /// <summary>
    /// The three walls are released together, by switching gravity on and kinematic off, when
    /// clear_count reaches cube_num.
    /// </summary>
    public GameObject wall1;
    public GameObject wall2;
    public GameObject wall3;
    public GameObject Cube_point;
    /// <summary>
    /// Markers placed at each block's x and y at z 0 and parented to picture.
    /// </summary>
    GameObject[,] Cube_points;

    public GameObject picture;
    public Material brick5;
    /// <summary>
    /// Selects the layout in Start and the hit rules in FixedUpdate; nothing in this class assigns
    /// it, so it is 0 unless set elsewhere.
    /// </summary>
    public static int stagenum;

    [SerializeField]
    private TMP_FontAsset fontAsset;

    [SerializeField]
    private TextMeshProUGUI stagename_tmp;
    [SerializeField]
    private TextMeshProUGUI stagescore_tmp;
    [SerializeField]
    private TextMeshProUGUI key_tmp;
    [SerializeField]
    private TextMeshProUGUI time_tmp;
    [SerializeField]
    private TextMeshProUGUI lasttime_tmp;

    /// <summary>
    /// Time.time at the moment CanvasTextsStatus ran; the timer shows the seconds elapsed since
    /// then.
    /// </summary>
    private float start_time;

    // Start is called before the first frame update
    void Start()
    {
        // Statics keep their value across scene loads, so without this reset a replay would start
        // with the old score.
        clear_count = 0;
        // Every grid is allocated at 100x100 regardless of stage; only the cells the layout loops
        // reach are filled.
        Cube_points = new GameObject[100, 100];            
        break_count = new int[100, 100];
        Dangle_flag = new int[100, 100];
        Cubes = new GameObject[100, 100];

        // Component setting

        if (stagenum == 0)
        {
            // Stage 0 is 9 columns by 5 rows. Cell (i,j) sits at x = 2.1i + 10.7 and y = 1.4 -
            // 1.8j, so rows go downward as j grows; for example, (1,2) gives x 12.8 and y -2.2.
            for (i = 0; i < 9; i++)
            {
                for (j = 0; j < 5; j++)
                {
                    // Random.Range with int arguments excludes its upper bound, so the roll is 0
                    // to 11 and each cell has a 1 in 12 chance of a hinged block.
                    Dangle_flag[i, j] = Random.Range(0, 12);
                    if (Dangle_flag[i, j] == 2)
                    {
                        Cubes[i, j] = Instantiate(original_cyl[stagenum]);
                        // Hinged blocks get the brick5 material in place of the prefab's own.
                        Cubes[i, j].GetComponent<Renderer>().material = brick5;
                        // Translate moves the fresh clone from wherever the prefab placed it, so
                        // the grid offset adds to the prefab's position.
                        Cubes[i, j].transform.Translate(i * 2.1f + 10.7f, -j * 1.8f + 1.4f, -0.05f);
                        Cube_points[i, j] = Instantiate(Cube_point);
                        Cube_points[i, j].transform.Translate(i * 2.1f + 10.7f, -j * 1.8f + 1.4f, 0.0f);
                        // Assigning parent keeps the marker's world position, so it stays over its
                        // block and moves with picture afterwards.
                        Cube_points[i, j].transform.parent = picture.transform;

                        // Draws 0, 1 or 2 to pick the hinge anchor, which is given in the block's
                        // local space.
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
                        Cubes[i, j] = Instantiate(original[stagenum]);
                        Cubes[i, j].transform.Translate(i * 2.1f + 10.7f, -j * 1.8f + 1.4f, -0.01f);
                        Cube_points[i, j] = Instantiate(Cube_point);
                        Cube_points[i, j].transform.Translate(i * 2.1f + 10.7f, -j * 1.8f + 1.4f, -0.0f);
                        Cube_points[i, j].transform.parent = picture.transform;
                    }
                }
            }

            // A fixed count equal to 9 x 5 cells; it has to track the loop bounds, or completion
            // comes too early or never.
            cube_num = 45;
        }
        else if(stagenum == 1)
        {
            // Stage 1 is 17 x 8 cells with a spacing of 1.1 by 1.2 from (10.2, 1.6); for example,
            // cell (16,7) lands at x 27.8 and y -6.8.
            for (i = 0; i < 17; i++)
            {
                for (j = 0; j < 8; j++)
                {
                    Dangle_flag[i, j] = Random.Range(0, 12);
                    if (Dangle_flag[i, j] == 2)
                    {
                        Cubes[i, j] = Instantiate(original_cyl[stagenum]);
                        Cubes[i, j].GetComponent<Renderer>().material = brick5;
                        Cubes[i, j].transform.Translate(i * 1.1f + 10.2f, -j * 1.2f + 1.6f, -0.05f);
                        Cube_points[i, j] = Instantiate(Cube_point);
                        Cube_points[i, j].transform.Translate(i * 1.1f + 10.2f, -j * 1.2f + 1.6f, 0f);
                        Cube_points[i, j].transform.parent = picture.transform;
                        // Here the three choices give different anchors, so each hinged block
                        // pivots about one of three points.
                        int choice = Random.Range(0, 3);
                        if (choice == 0)
                        {
                            Cubes[i, j].GetComponent<HingeJoint>().anchor = new Vector3(-0.3f, 0.1f, 0);
                        }
                        if (choice == 1)
                        {
                            Cubes[i, j].GetComponent<HingeJoint>().anchor = new Vector3(-0.1f, 0.2f, 0);
                        }
                        if (choice == 2)
                        {
                            Cubes[i, j].GetComponent<HingeJoint>().anchor = new Vector3(0.3f, -0.1f, 0);
                        }
                    }
                    else
                    {
                        Cubes[i, j] = Instantiate(original[stagenum]);
                        Cubes[i, j].transform.Translate(i * 1.1f + 10.2f, -j * 1.2f + 1.6f, 0.0f);
                        Cube_points[i, j] = Instantiate(Cube_point);
                        Cube_points[i, j].transform.Translate(i * 1.1f + 10.2f, -j * 1.2f + 1.6f, 0.0f);
                        Cube_points[i, j].transform.parent = picture.transform;
                    }
                }
            }

            // 17 x 8 = 136 cells.
            cube_num = 136;
        }
        else
        {
            // Any stagenum other than 0 or 1 uses this 24 x 15 layout, with a spacing of 0.8 by
            // 0.6 from (10.0, 1.4), and still indexes the prefab arrays by stagenum.
            for (i = 0; i < 24; i++)
            {
                for (j = 0; j < 15; j++)
                {
                    Dangle_flag[i, j] = Random.Range(0, 12);
                    if (Dangle_flag[i, j] == 2)
                    {
                        Cubes[i, j] = Instantiate(original_cyl[stagenum]);
                        Cubes[i, j].GetComponent<Renderer>().material = brick5;
                        Cubes[i, j].transform.Translate(i * 0.8f + 10.0f, -j * 0.6f + 1.4f, -0.05f);
                        Cube_points[i, j] = Instantiate(Cube_point);
                        Cube_points[i, j].transform.Translate(i * 0.8f + 10.0f, -j * 0.6f + 1.4f, 0f);
                        Cube_points[i, j].transform.parent = picture.transform;
                        int choice = Random.Range(0, 3);
                        if (choice == 0)
                        {
                            Cubes[i, j].GetComponent<HingeJoint>().anchor = new Vector3(-0.3f, 0.1f, 0);
                        }
                        if (choice == 1)
                        {
                            Cubes[i, j].GetComponent<HingeJoint>().anchor = new Vector3(-0.1f, 0.2f, 0);
                        }
                        if (choice == 2)
                        {
                            Cubes[i, j].GetComponent<HingeJoint>().anchor = new Vector3(0.3f, -0.1f, 0);
                        }
                    }
                    else
                    {
                        Cubes[i, j] = Instantiate(original[stagenum]);
                        Cubes[i, j].transform.Translate(i * 0.8f + 10.0f, -j * 0.6f + 1.4f, -0.01f);
                        Cube_points[i, j] = Instantiate(Cube_point);
                        Cube_points[i, j].transform.Translate(i * 0.8f + 10.0f, -j * 0.6f + 1.4f, 0.0f);
                        Cube_points[i, j].transform.parent = picture.transform;
                    }
                }
            }

            // 24 x 15 = 360 cells.
            cube_num = 360;
        }

        // Collects the active objects tagged Cube after all clones exist.
        cubeObjects = GameObject.FindGameObjectsWithTag("Cube");
        // Must come after the stage branches so the score text shows the cube_num just set, such
        // as 0/45 on stage 0.
        CanvasTextsStatus();
    }

    /// <summary>
    /// Shows the stage name from Load_LangageFile.Mode_Text, writes the starting score, starts the
    /// timer and hides the final-time label until completion.
    /// </summary>
    private void CanvasTextsStatus()
    {
        stagename_tmp.text = Load_LangageFile.Mode_Text;
        stagescore_tmp.text = clear_count.ToString() + "/" + cube_num.ToString();
        start_time = Time.time;

        lasttime_tmp.enabled = false;

    }

    /// <summary>
    /// Runs at the physics rate, so hit counters advance once per fixed step while the pointer
    /// rests on a block; no mouse button is read here.
    /// </summary>
    void FixedUpdate()
    {        
        // update status GUI

        if (Manager.Complete_flag == 0)
        {
            // F1 keeps one decimal place, so 12.345 seconds elapsed shows as 12.3s.
            time_tmp.text = (Time.time - start_time).ToString("F1") + "s";
        }
        else
        {
            // Once Complete_flag is set the running text stops changing, so the copied value holds
            // the finishing time.
            lasttime_tmp.text = time_tmp.text;
            lasttime_tmp.enabled = true;
        }
        //RaycastHit is output structure

        RaycastHit hit;
        // Anything farther than 1000 units counts as no hit.
        float maxDistance = 1000f;
        GameObject selectedObject;

        //camera view port
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, maxDistance))
        {
            // click!
         
            if (stagenum == 0)
            {
                // Only colliders tagged Cube are acted on, and they need an attached Rigidbody
                // because hit.rigidbody is used directly.
                if (hit.collider.gameObject.tag == "Cube")
                {
                    selectedObject = hit.collider.gameObject;

                    // Hinged blocks are recognised by clone name, which Instantiate forms by
                    // appending (Clone) to the prefab name; stage 0 expects Cube_cylin_easy.
                    if (selectedObject.name != "Cube_cylin_easy(Clone)")
                    {
                        // Gravity still off marks a block that has not yet been released, so it is
                        // counted once; gravity is turned on at the end of this branch, which
                        // prevents a recount.
                        if (hit.rigidbody.useGravity == false)
                        {
                            clear_count = clear_count + 1;
                            stagescore_tmp.text = clear_count.ToString() + "/" + cube_num.ToString();
                            GetComponent<AudioSource>().PlayOneShot(SE);

                            // Each block adds exactly one, so this equality holds on the step the
                            // last block is counted.
                            if (clear_count == cube_num)
                            {
                                wall1.GetComponent<Rigidbody>().useGravity = true;
                                wall1.GetComponent<Rigidbody>().isKinematic = false;

                                wall2.GetComponent<Rigidbody>().useGravity = true;
                                wall2.GetComponent<Rigidbody>().isKinematic = false;

                                wall3.GetComponent<Rigidbody>().useGravity = true;
                                wall3.GetComponent<Rigidbody>().isKinematic = false;

                                // Setting this to 1 freezes the timer at the top of FixedUpdate
                                // from the next step on.
                                Manager.Complete_flag = 1;
                            }
                        }
                        // This is tested before gravity is switched on below, so the serial
                        // message "9" is sent once per block, on first touch.
                        if (hit.rigidbody.useGravity == false)
                        {
                            // write serial port
                            VibemanState.Write_Messeage("9");
                        }
                        // Releasing the block hands it to physics; this must stay after both
                        // checks above, because they rely on the old value.
                        hit.rigidbody.useGravity = true;
                        hit.rigidbody.isKinematic = false;
                    }
                    else
                    {
                        // Hinged block: the message is sent on first touch just as for ordinary
                        // blocks, but clearing waits for the hit count below.
                        if (hit.rigidbody.useGravity == false)
                        {
                            // write serial port
                            VibemanState.Write_Messeage("9");
                        }

                        // Gravity is enabled on first touch, but the block is counted only once
                        // its joint is broken below.
                        hit.rigidbody.useGravity = true;
                        hit.rigidbody.isKinematic = false;
                        // The tally lives on the block's own Cubes_manager, so each hinged block
                        // keeps its own count from step to step.
                        selectedObject.GetComponent<Cubes_manager>().break_count += 1;
                        // For touching steps 1 to 49, Gobj follows the block; from step 50 on it
                        // is parked at (100,100,100).
                        if (selectedObject.GetComponent<Cubes_manager>().break_count < 50)
                        {
                            Gobj.GetComponent<Rigidbody>().position = selectedObject.GetComponent<Rigidbody>().position;
                        }
                        else
                        {
                            Gobj.GetComponent<Rigidbody>().position = new Vector3(100, 100, 100);
                        }

                        // The exact match fires once: hover step 50 breaks the joint and counts
                        // the block, and later steps push break_count past 50 without a recount.
                        // With a 0.02 s fixed step, that is one second of hovering.
                        if (selectedObject.GetComponent<Cubes_manager>().break_count == 50)
                        {
                            // A break force of zero lets the joint break as soon as any force acts
                            // on it.
                            selectedObject.GetComponent<HingeJoint>().breakForce = 0;
                            clear_count = clear_count + 1;
                            stagescore_tmp.text = clear_count.ToString() + "/" + cube_num.ToString();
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
                    // The pointer is over something that is not a block, so Gobj is parked away.
                    Gobj.GetComponent<Rigidbody>().position = new Vector3(100, 100, 100);
                    selectedObject = null;
                }
            }
            else if (stagenum == 1)
            {
                if (hit.collider.gameObject.tag == "Cube")
                {
                    selectedObject = hit.collider.gameObject;
                    // Only stage 1 does this. After a block has been released, each further
                    // hovered step adds to its exp_count; this runs before the release below, so
                    // the releasing touch itself adds nothing.
                    if (hit.rigidbody.useGravity == true)
                    {
                        selectedObject.GetComponent<Cubes_manager>().exp_count += 1;
                    }            
                    // Stage 1 hinged blocks are clones of Cube_cylin.
                    if (selectedObject.name != "Cube_cylin(Clone)")
                    {
                        if (hit.rigidbody.useGravity == false)
                        {
                            clear_count = clear_count + 1;
                            stagescore_tmp.text = clear_count.ToString() + "/" + cube_num.ToString();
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
                        if (hit.rigidbody.useGravity == false)
                        {
                            // write serial port
                            VibemanState.Write_Messeage("9");
                        }
                        hit.rigidbody.useGravity = true;
                        hit.rigidbody.isKinematic = false;
                    }
                    else
                    {
                        if (hit.rigidbody.useGravity == false)
                        {
                            // write serial port
                            VibemanState.Write_Messeage("9");
                        }

                        hit.rigidbody.useGravity = true;
                        hit.rigidbody.isKinematic = false;
                        selectedObject.GetComponent<Cubes_manager>().break_count += 1;
                        if (selectedObject.GetComponent<Cubes_manager>().break_count < 50)
                        {
                            Gobj.GetComponent<Rigidbody>().position = selectedObject.GetComponent<Rigidbody>().position;
                        }
                        else
                        {
                            Gobj.GetComponent<Rigidbody>().position = new Vector3(100, 100, 100);
                        }

                        // Same 50-step rule as stage 0.
                        if (selectedObject.GetComponent<Cubes_manager>().break_count == 50)
                        {
                            selectedObject.GetComponent<HingeJoint>().breakForce = 0;
                            clear_count = clear_count + 1;
                            stagescore_tmp.text = clear_count.ToString() + "/" + cube_num.ToString();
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
                    Gobj.GetComponent<Rigidbody>().position = new Vector3(100, 100, 100);
                    selectedObject = null;
                }
            }
            else if (stagenum == 2)
            {
                // Reached only for stagenum 2; other values above 1 get Start's large layout but
                // no hit handling here, and Gobj is left where it was.
                if (hit.collider.gameObject.tag == "Cube")
                {
                    selectedObject = hit.collider.gameObject;

                    // Stage 2 hinged blocks are clones of Cube_cylin_hard.
                    if (selectedObject.name != "Cube_cylin_hard(Clone)")
                    {
                        if (hit.rigidbody.useGravity == false)
                        {
                            clear_count = clear_count + 1;
                            stagescore_tmp.text = clear_count.ToString() + "/" + cube_num.ToString();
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
                        if (hit.rigidbody.useGravity == false)
                        {
                            // write serial port
                            VibemanState.Write_Messeage("9");
                        }
                        hit.rigidbody.useGravity = true;
                        hit.rigidbody.isKinematic = false;
                    }
                    else
                    {
                        if (hit.rigidbody.useGravity == false)
                        {
                            // write serial port
                            VibemanState.Write_Messeage("9");
                        }

                        hit.rigidbody.useGravity = true;
                        hit.rigidbody.isKinematic = false;
                        selectedObject.GetComponent<Cubes_manager>().break_count += 1;
                        // Gobj keeps following the block until step 50, even though the block is
                        // cleared at step 30 below.
                        if (selectedObject.GetComponent<Cubes_manager>().break_count < 50)
                        {
                            Gobj.GetComponent<Rigidbody>().position = selectedObject.GetComponent<Rigidbody>().position;
                        }
                        else
                        {
                            Gobj.GetComponent<Rigidbody>().position = new Vector3(100, 100, 100);
                        }

                        // In stage 2 a hinged block clears after 30 touching steps rather than 50.
                        if (selectedObject.GetComponent<Cubes_manager>().break_count == 30)
                        {
                            selectedObject.GetComponent<HingeJoint>().breakForce = 0;
                            clear_count = clear_count + 1;
                            stagescore_tmp.text = clear_count.ToString() + "/" + cube_num.ToString();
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
                    Gobj.GetComponent<Rigidbody>().position = new Vector3(100, 100, 100);
                    selectedObject = null;
                }
            }
        }
        else
        {
            // The ray met nothing within 1000 units, so Gobj is parked.
            Gobj.GetComponent<Rigidbody>().position = new Vector3(100, 100, 100);
            selectedObject = null;
        }
    }
}
