/*
 * Reloads the first scene in the loaded scene list whenever the ResetObject cross-platform button
 * is pressed; needs an Image on the same object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;

[RequireComponent(typeof(Image))]
public class ForcedReset : MonoBehaviour
{
    // Update is called once per frame
    private void Update()
    {
        if (CrossPlatformInputManager.GetButtonDown("ResetObject"))
        {
            SceneManager.LoadScene(SceneManager.GetSceneAt(0).path);
        }
    }

}
