using UnityEngine;

public class BackFromScene : MonoBehaviour
{
    public string demoSceneMyBack;
    public string sceneTypeMyBack;

    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        demoSceneMyBack = MyBack.demoSceneMyBack;
        sceneTypeMyBack = MyBack.sceneTypeMyBack;
    }

}
