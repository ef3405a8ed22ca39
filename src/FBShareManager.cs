/*
 * Wraps Facebook SDK calls for sharing from the game through a lazily created singleton: posting a
 * feed story, uploading a screenshot to the player's photos, and sending app requests to friends
 * who do not use the app. CallFBFeed keeps the message in msg, checks connectivity through
 * GameManager, and treats an empty UserDetails fbId as logged out. In that case it requests a
 * login with publish permissions, and LoginSuccess posts the feed later using the same msg.
 * Otherwise it posts at once. The upload and request callbacks write their outcome into
 * lastResponse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Facebook.Unity;

public class FBShareManager
{
    private static FBShareManager _instance = null;
    public bool IncludeFeedProperties;
    public string FeedToId = string.Empty;
    public string FeedLink = "http://mobi.game.example/social/share.php";
    public string FeedLinkName = "FishPro";
    public string FeedLinkCaption = "I'm playing FishPro!";
    public string FeedLinkDescription = "this is descriprion";
    public string FeedPicture = "http://mobi.game.example/images/fbIcon.png";
    public string FeedMediaSource = string.Empty;
    public string FeedActionName = string.Empty;
    public string FeedActionLink = string.Empty;
    public string FeedReference = string.Empty;
    /// <summary>
    /// Carries the message across the asynchronous login, so LoginSuccess can post the same text
    /// that CallFBFeed was given.
    /// </summary>
    private string msg;
    Dictionary<string, string[]> FeedProperties = new Dictionary<string, string[]>();

    private string lastResponse = string.Empty;
    public string ApiQuery = string.Empty;
    private Texture2D lastResponseTexture;


    /// <summary>
    /// Creates the single instance on the first call and returns that same object on every later
    /// call.
    /// </summary>
    public static FBShareManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new FBShareManager();
        }
        return _instance;
    }
    public void CallFBFeed(string message)
    {
        // Stored before the connectivity check and the login branch, because the login path only
        // reads the message later, in LoginSuccess.
        msg = message;
        if (!GameManager.GetInstance().IsNetAvailable())
        {
            GameManager.GetInstance().ShowPopup("No internet connection \n Please try again later", true, false, false, "OK", "Popup_ok", "OK", "Popup_ok", -1, false);
            return;
        }
        // An empty fbId counts as not logged in, so sharing waits for the login result instead of
        // posting directly.
        if (UserDetails.GetInstance().fbId == string.Empty)
        {
            List<string> publishPermissions = new List<string>();
            publishPermissions.Add("publish_stream");
            FB.LogInWithPublishPermissions(publishPermissions, LoginSuccess);
        }
        else
        {
            Dictionary<string, string[]> feedProperties = null;
            if (IncludeFeedProperties)
            {
                feedProperties = FeedProperties;
            }
            // Arguments by position are: an empty recipient id, the link, link name, caption, then
            // msg as the link description, the picture, and an empty media source.
            FB.FeedShare(
                string.Empty,
                new Uri(FeedLink),
                FeedLinkName,
                FeedLinkCaption,
                msg,
                new Uri(FeedPicture),
                string.Empty,
                Callback);
        }
    }

    private void LoginSuccess(IResult result)
    {
        // The error popup does not return early, so a failed result still shares if FB.IsLoggedIn
        // reports an existing session.
        if (result.Error != null)
        {
            Debug.Log("Error");
            GameManager.GetInstance().ShowPopup("Unable to Login \n Please try again later", true, true, false, "OK", "Popup_ok", "OK", "Popup_ok", -1, false);
        }
        if (FB.IsLoggedIn)
        {
            Dictionary<string, string[]> feedProperties = null;
            if (IncludeFeedProperties)
            {
                feedProperties = FeedProperties;
            }
            FB.FeedShare
            (
                string.Empty,
                new Uri(FeedLink),
                FeedLinkName,
                FeedLinkCaption,
               msg,
                new Uri(FeedPicture),
                string.Empty,
                Callback
            );
        }
    }

    /// <summary>
    /// Only errors are logged; a successful share produces no output.
    /// </summary>
    private void Callback(IResult result)
    {
        if (result.Error != null)
        {
            Debug.Log("Error Response:\n" + result.Error);
        }
    }

    /// <summary>
    /// Encodes the texture to PNG and sends it as multipart form data to the Graph "me/photos" edge
    /// with a fixed message; Callback1 receives the result.
    /// </summary>
    public void ShareScreenshot(Texture2D screenshotTexture)
    {

        byte[] bytes = screenshotTexture.EncodeToPNG();
        var wwwForm = new WWWForm();
        wwwForm.AddBinaryData("image", bytes, "InteractiveConsole.png");
        wwwForm.AddField("message", "I'm Playing FishPro");

        FB.API("me/photos", Facebook.Unity.HttpMethod.POST, Callback1, wwwForm);
    }

    private void Callback1(IResult result)
    {
        Debug.Log("result share pic" + result.RawResult);
        lastResponseTexture = null;

        if (result.Error != null)
        {
            lastResponse = "Error Response:\n" + result.Error;
        }
        else if (!ApiQuery.Contains("/picture"))
        {
            lastResponse = "Success Response:\n" + result.RawResult;
        }
        else
        {
            lastResponse = "Success Response:\n";
        }
    }

    public void CallAppRequestAsFriendSelector()
    {
        var filters = new List<object>() { "app_non_users" };
        // The "app_non_users" filter limits the friend selector to people who are not using the
        // app.
        FB.AppRequest("Test Message", null, filters, null, 0, string.Empty, string.Empty, ApprequestCallback);

    }
    private void ApprequestCallback(IResult result)
    {
        lastResponseTexture = null;
        // Both checks use IsNullOrEmpty, so an empty error string counts as success, and a reply
        // with no body is recorded as an empty response.
        if (!string.IsNullOrEmpty(result.Error))
        {
            lastResponse = "Error Response:\n" + result.Error;
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            lastResponse = "Success Response:\n" + result.RawResult;
        }
        else
        {
            lastResponse = "Empty Response\n";
        }
    }
    void Start()
    {

    }
}
