using UnityEngine;

public class UnderCube_move : MonoBehaviour
{
    GameObject selectedObject; //取得したオブジェクト
    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit hit;//Ray衝突したものの情報を入れる
        float distance = 1000; //射程範囲
        //クリックした場所からRayを発射し、オブジェクト、射程を指定
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, distance))
        {
            if (hit.collider.gameObject.tag == "Cube")//当たったオブジェクトがキューブだったら
            {
                selectedObject = hit.collider.gameObject;
                // Only blocks already falling (gravity on) and at or below y 0.8 are pushed.
                if ((hit.rigidbody.useGravity == true)&& (selectedObject.GetComponent<Rigidbody>().position.y <= 0.8f))
                {
                    // Each frame adds an upward velocity of deltaTime*100. At 60 fps that is about
                    // 1.67 units per second per frame, roughly 100 per second of hover.
                    selectedObject.GetComponent<Rigidbody>().AddForce(new Vector3(0, 1 * Time.deltaTime*100, 0), ForceMode.VelocityChange);
                    Debug.Log(Time.deltaTime);
                }
            }

        }
    }
}
