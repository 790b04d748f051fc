/// <summary>
/// A CustomAnimation that also plays back to the pose it started with.
/// </summary>
public class CustomAnimationB : CustomAnimation {

    public void PlayAnimation()
    {
        Play();
    }

    public void PlayReverse()
    {
        TweenTo(startPosition, startRotation, startScale);
    }
}
