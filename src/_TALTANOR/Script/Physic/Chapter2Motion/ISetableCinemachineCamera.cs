namespace _TALTANOR.Script.Physic.Chapter2Motion
{
    /// <summary>
    /// The camera of a motion lesson, on the lesson's own GameObject: a preset view by index and a
    /// turn that follows the moving body's speed.
    /// </summary>
    public interface ISetableCinemachineCamera
    {
        void SetupCamera(int index);
        void CameraRotateController(float speed);
    }
}
