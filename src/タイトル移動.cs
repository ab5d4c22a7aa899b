/*
 * Parameterless public methods usable as UI button events; each loads one fixed scene by name, so
 * every name must match a scene included in the build.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class タイトル移動 : MonoBehaviour
{
    public void GoToLive2DScene()
    {
        SceneManager.LoadScene("Lプレイ1");
    }

    public void GoToIllustrationScene()
    {
        SceneManager.LoadScene("イプレイ1");
    }

    public void GoToTitleScene()
    {
        SceneManager.LoadScene("タイトル");
    }
    
    public void GoToLive2DScene2()
    {
        SceneManager.LoadScene("Lプレイ2");
    }

    public void GoToIllustrationScene2()
    {
        SceneManager.LoadScene("イプレイ2");
    }
    
    public void GoToSPlayScene1()
    {
        SceneManager.LoadScene("Sプレイ1");
    }
    
    public void GoToSPlayScene2()
    {
        SceneManager.LoadScene("Sプレイ2");
    }
}
