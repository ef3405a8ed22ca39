#if !(UNITY_IOS || UNITY_ANDROID || UNITY_5_3 || UNITY_TIZEN) || UNITY_EDITOR || PLATFORM_STANDALONE_WIN
namespace Facebook.Unity.Canvas
{
    internal class CanvasFacebookLoader : FB.CompiledFacebookLoader
    {
        protected override FacebookGameObject FBGameObject
        {
            get
            {
                var fbGameObject = ComponentFactory.GetComponent<CanvasFacebookGameObject>(ComponentFactory.IfNotExist.AddNew);

                if (fbGameObject.Facebook == null)
                {
                    fbGameObject.Facebook = new CanvasFacebook();
                }

                return fbGameObject;
            }
        }
    }
}
#endif
