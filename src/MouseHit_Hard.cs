/*
 * Builds a 24-by-15 grid of blocks at Start, then in every physics step reacts to whichever object
 * tagged "Cube" lies under the mouse pointer. Most cells get a plain block, about one in twelve
 * gets a cylinder held by a hinge joint, and every cell also gets an outline marker parented to
 * picture. A plain block scores once, the first time it is hit while its gravity is still off, and
 * is then released to fall. A cylinder scores once, on its 30th hit step, when its joint is
 * broken. When clear_count reaches cube_num, the three walls are dropped and Manager.Complete_flag
 * is set to 1.
 */
using UnityEngine;

public class MouseHit_Hard : MonoBehaviour
{
    int i;
    int j;
    public GameObject original;
    public GameObject original_cyl;//円柱オブジェクト
    public int object_num;//オブジェクトの個数
    /// <summary>
    /// Static, so every instance shares it. Indexed [column, row] and sized 100 by 100, while Start
    /// fills only columns 0–23 and rows 0–14.
    /// </summary>
    public static GameObject[,] Cubes;
    int[,] Dangle_flag;//どの向きに接続させるか
    int[,] break_count;//衝撃が加わった回数

    /// <summary>
    /// Static and reset in Start. The clear fires only when this equals cube_num exactly, so each
    /// block must add to it only once.
    /// </summary>
    public static int clear_count;//ゲームクリアー条件
    private GameObject[] cubeObjects;

    /// <summary>
    /// Set at the end of Start by counting every object tagged "Cube" that is in the scene at that
    /// moment.
    /// </summary>
    public static int cube_num; // キューブの個数

    public AudioClip SE;
    public GameObject wall1; //クリア時落ちてくるオブジェクト
    public GameObject wall2;
    public GameObject wall3;

    public GameObject Cube_point;//アウトラインのオブジェクト
    GameObject[,] Cube_points;
    public GameObject picture;

    /// <summary>
    /// Follows a hovered cylinder until that cylinder's hit count reaches 50, then goes to (100,
    /// 100, 100). It also goes there whenever the ray misses or hits something not tagged Cube;
    /// hitting a plain block leaves it where it is.
    /// </summary>
    public GameObject Gobj; // この位置にheatmapオブジェクトを動かす
	

    void Start()
    {
        clear_count = 0;
        Cubes = new GameObject[100, 100];
        Cube_points = new GameObject[100, 100];
        break_count = new int[100, 100];
        Dangle_flag = new int[100, 100];



        // Each block is moved from its spawn point by x = i*0.8 + 10 and y = 1.4 - j*0.6, so cell
        // (1, 2) gets (10.8, 0.2) and row 14 gets y = -7.0.
        for (i = 0; i < 24; i++)
        {
            for (j = 0; j < 15; j++)
            {
                // Range(0, 12) yields 0 to 11, so only the value 2 makes a hinged cylinder, one
                // chance in twelve.
                Dangle_flag[i, j] = Random.Range(0, 12);// 接続する確率1/12

                //種類が一致するなら
                if (Dangle_flag[i, j] == 2)
                {
                    //キューブを生成
                    Cubes[i, j] = Instantiate(original_cyl);
                    Cubes[i, j].transform.Translate(i * 0.8f + 10, (-j) * 0.6f + 1.4f, -0.05f);
                    //原点部分を生成
                    Cube_points[i, j] = Instantiate(Cube_point);
                    // The marker gets the same x and y offset with z 0, while the cylinder uses z
                    // -0.05 and the plain block z -0.01.
                    Cube_points[i, j].transform.Translate(i * 0.8f + 10, (-j) * 0.6f + 1.4f, 0);//原点

                    Cube_points[i, j].transform.parent = picture.transform;

                    // One of three hinge anchor points is picked at random for each cylinder.
                    int choice = Random.Range(0, 3);
                    if (choice == 0)
                    { Cubes[i, j].GetComponent<HingeJoint>().anchor = new Vector3(-0.3f, 0.1f, 0.0f); }
                    if (choice == 1)
                    { Cubes[i, j].GetComponent<HingeJoint>().anchor = new Vector3(-0.1f, 0.2f, 0.0f); }
                    if (choice == 2)
                    { Cubes[i, j].GetComponent<HingeJoint>().anchor = new Vector3(0.3f, -0.1f, 0.0f); }
                    
                }
                else
                {
                    Cubes[i, j] = Instantiate(original);
                    Cubes[i, j].transform.Translate(i * 0.8f + 10, (-j) * 0.6f + 1.4f, -0.01f);
                    Cube_points[i, j] = Instantiate(Cube_point);
                    Cube_points[i, j].transform.Translate(i * 0.8f + 10, (-j) * 0.6f + 1.4f, 0);//原点

                    Cube_points[i, j].transform.parent = picture.transform;
                }

            }
        }

        // Counted after the loop, so the blocks just instantiated are included if their prefabs
        // carry the tag.
        cubeObjects = GameObject.FindGameObjectsWithTag("Cube");
        cube_num = cubeObjects.Length;

    }

    void FixedUpdate()
    {
        RaycastHit hit;
        float distance = 1000;
        GameObject hit_object;

        // Casts from the main camera through the pointer, up to 1000 units, every physics step; no
        // mouse button is checked here.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, distance))
        {
            if (hit.collider.gameObject.tag == "Cube")//当たったオブジェクトがキューブだったら
            {
                hit_object = hit.collider.gameObject;
                //cylinderじゃなく&再びクリックされていないなら
                if ((hit_object.name != "Cube_cylin_hard(Clone)") && (hit.rigidbody.useGravity == false))
                {
                    clear_count++;//clear_count増加
                    GetComponent<AudioSource>().PlayOneShot(SE);//クリック音を再生
                    // The test is equality, so the walls drop only on the step where the count
                    // lands on cube_num.
                    if (clear_count == cube_num)//全てクリック済み
                    {
                        // Turning gravity on and kinematic off hands each wall over to the physics
                        // engine so it falls.
                        wall1.GetComponent<Rigidbody>().useGravity = true;
                        wall1.GetComponent<Rigidbody>().isKinematic = false;
                        wall2.GetComponent<Rigidbody>().useGravity = true;
                        wall2.GetComponent<Rigidbody>().isKinematic = false;
                        wall3.GetComponent<Rigidbody>().useGravity = true;
                        wall3.GetComponent<Rigidbody>().isKinematic = false;

                        Manager.Complete_flag = 1;//ゲームをクリア
                    }
                }

                // This also runs for cylinders; what frees a cylinder is the joint break at 30
                // hits below.
                hit.rigidbody.useGravity = true;
                hit.rigidbody.isKinematic = false;
                //cylinだったら
                if (hit_object.name == "Cube_cylin_hard(Clone)")
                {
                    //当てた回数++
                    hit_object.GetComponent<Cubes_manager>().break_count++;

                    if (hit_object.GetComponent<Cubes_manager>().break_count < 50)
                    {
                        Gobj.GetComponent<Rigidbody>().position = hit_object.GetComponent<Rigidbody>().position;
                    }
                    else
                    {
                        Gobj.GetComponent<Rigidbody>().position = new Vector3(100, 100, 100);
                    }


                    // Checked for exactly 30 so the joint break and the score happen once; later
                    // steps push the count past 30 and skip this.
                    if (hit_object.GetComponent<Cubes_manager>().break_count == 30)
                    {
                        // A breakForce of 0 lets any force break the joint, freeing the cylinder.
                        hit_object.GetComponent<HingeJoint>().breakForce = 0;//円柱を下へ落とす
                        clear_count++;//clear_count増加
                        GetComponent<AudioSource>().PlayOneShot(SE);//音を再生
                        if (clear_count == cube_num)
                        {
                            wall1.GetComponent<Rigidbody>().useGravity = true;
                            wall1.GetComponent<Rigidbody>().isKinematic = false;
                            wall2.GetComponent<Rigidbody>().useGravity = true;
                            wall2.GetComponent<Rigidbody>().isKinematic = false;
                            wall3.GetComponent<Rigidbody>().useGravity = true;
                            wall3.GetComponent<Rigidbody>().isKinematic = false;

                            Manager.Complete_flag = 1;
                            return;
                        }
                    }
                }
            }
            else //キューブに当たっていなければ
            {
                Gobj.GetComponent<Rigidbody>().position = new Vector3(100, 100, 100);
                hit_object = null;
                return;
            }
        }
        else//クリック位置にオブジェクトがなければheatmapオブジェクトを退避
        {
            Gobj.GetComponent<Rigidbody>().position = new Vector3(100, 100, 100);
            hit_object = null;
        }
    }
}
