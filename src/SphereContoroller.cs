/*
 * Controls one ball. At start it sizes itself from the static scale. Each physics step it faces
 * the main camera, moves its cursor to its position and, while mouseFlag is set, pushes itself
 * according to the direction strings GameManeger writes. Hitting an object tagged Needle bursts it
 * into 50 small balls using its material, then disables the cursor and the ball. The Up and Down
 * methods change scale or power by 0.1.
 */
using UnityEngine;

public class SphereContoroller : MonoBehaviour
{
    #region 変数

    //ボールのオブジェクト
    [SerializeField]
    private GameObject sphere;

    //ボールのエフェクト
    [SerializeField]
    private GameObject[] effect;

    //ボールのプレハブ
    [SerializeField]
    private GameObject smallBall;

    //カーソルオブジェクト
    [SerializeField]
    private GameObject cursorObject;

    //カーソル
    [SerializeField]
    private RectTransform cursor;


    //プレイヤーの剛体
    private Rigidbody rb;

    //SE
    public AudioSource SE;
    public AudioClip burst;

    //ボールのサイズ
    static public float scale = 4.5f;

    //噴水の強弱
    public float power=15f;

    //ボールのバウンド数
    public int bound;

    //レイキャストに触れているかどうか
    public bool mouseFlag;

    //指摘の方向
    public string direction_LR;
    public string direction_UD; 
    //メインカメラ
    private GameObject camera;
    #endregion

    // Start is called before the first frame update
    void Start()
    {
        //剛体を取得
        rb = GetComponent<Rigidbody>();

        //カメラを取得
        camera = GameObject.Find("Main Camera");

        //大きさを指定
        gameObject.transform.localScale = Vector3.one * scale;
    }

    /// <summary>
    /// The vertical push is a constant force of power, 15 by default, while the sideways push below
    /// weakens as speed builds.
    /// </summary>
    private void FixedUpdate()
    {
        //カメラの方向を向かせる
        gameObject.transform.LookAt(camera.transform);

        //カーソルの位置を指定
        cursor.anchoredPosition = gameObject.transform.position;

        //レイキャストに触れていたとき
        if (mouseFlag == true)
        {
            //方向を表す変数が縦方向を表していたら
            switch (direction_UD)
            {
                //上
                case "Up":
                    //力を加える
                    rb.AddForce(0, power, 0);
                    break;

                //下
                case "Down":
                    //力を加える
                    rb.AddForce(0, -power, 0);
                    break;

                //図句
                case "Null":
                    //なにもしない
                    break;
            }

            //方向を表す変数が横方向を表していたら
            switch (direction_LR)
            {
                //左
                case "Left":
                    //力を加える
                    rb.AddForce(Vector3.left * ((3 + rb.velocity.x) * 20), ForceMode.Acceleration);
                    // The acceleration shrinks as the ball moves left: (3 + vx) * 20 is 60 at rest
                    // and 0 at vx = -3, which limits leftward speed to about 3; Right mirrors
                    // this.
                    break;

                //右
                case "Right":
                    //力を加える
                    rb.AddForce(Vector3.right * ((3 - rb.velocity.x) * 20), ForceMode.Acceleration);
                    break;

                //図句
                case "Null":
                    //なにもしない
                    break;
            }

            //エフェクトの位置をボールにそろえる
            for(int i=0; i<effect.Length; i++)
            {
                // Effects follow the ball only while it is being pushed; GameManeger turns them
                // off when the ray leaves.
                effect[i].transform.position = gameObject.transform.position;
            }
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        //剣に当たったら
        if (collision.gameObject.tag == "Needle")
        {
            //効果音を鳴らす
            SE.PlayOneShot(burst);

            //ボール当たった時の処理
            for (int i = 0; i < 50; i++)
            {
                // Setting the prefab's material first makes each fragment spawn with this ball's
                // material.
                smallBall.GetComponent<Renderer>().material = gameObject.GetComponent<Renderer>().material;
                Instantiate(smallBall, gameObject.transform.position, Quaternion.identity);
            }

            //カーソルとボール本体を非アクティブに
            cursorObject.SetActive(false);
            // Once inactive, this object gets no more FixedUpdate or collision calls.
            gameObject.SetActive(false);
        }
    }

    //水の大きさを上げる関数
    public void UpScale()
    {
        // scale is static and is read only in Start, so the change reaches every ball created or
        // reloaded afterward, not balls already sized.
        scale += 0.1f;
    }

    //水の大きさを下げる関数
    public void DownScale()
    {
        scale -= 0.1f;
    }

    //力の強さを上げる関数
    public void UpPower()
    {
        // power belongs to this ball and is read every physics step, so the change takes effect at
        // once.
        power += 0.1f;
    }

    //力の強さを下げる関数
    public void DownPower()
    {
        power -= 0.1f;
    }
}
