/*
 * Teleport loads the scene named by its serialized targetScene field.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Portal : MonoBehaviour
{
    [SerializeField] private string targetScene;

    public void Teleport()
    {
        SceneManager.LoadScene(targetScene);
    }
}
