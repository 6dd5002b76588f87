using UnityEngine;

/// <summary>
/// Adds one to bound on every collision entry by a Sphere-tagged object, so repeated bounces of the
/// same ball keep raising the shown Score.
/// </summary>
public class NewMode_Floor : MonoBehaviour
{
    //音楽
    public AudioSource SE;
    public AudioClip boundSound;

    //床に通過したボールの数
    public int bound;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    //当たったときの処理
    void OnCollisionEnter(Collision collision)
    {
        //当たったものが球であれば
        if (collision.gameObject.tag == "Sphere")
        {
            //弾数を増やす
            bound++;

            //効果音を流す
            SE.PlayOneShot(boundSound);
        }
    }
}
