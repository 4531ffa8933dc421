using UnityEngine;

public class NextLoadScene : MonoBehaviour
{
    public string NextScene;
    public string PrevScene;
}
