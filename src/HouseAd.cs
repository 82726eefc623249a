/*
 * Shows a house banner ad on an NGUI texture and opens its link when clicked. StartAds starts
 * loadbanner once; it requests an ad descriptor, stores the click URL in bannerurl and loads the
 * ad image into a texture placed on tempmat. A click runs OpenGameInBanner, which asks the stored
 * URL for the final link. That link is opened only if it is an absolute http or https address.
 */
using UnityEngine;
using System.Collections;

/* Make sure you have the UI extension for NGUI installed in your Widgets directory. */

[AddComponentMenu("NGUI/Interaction/Button")]
public class HouseAd : MonoBehaviour
{
    // Width of the added banner
    [SerializeField]
    int banner_width = 300;

    //height of the added banner
    [SerializeField]
    int banner_height = 250;




    private Texture2D bannerimg;
    private string bannerurl;

    public Material tempmat;

    bool shownAd = false;
    /// <summary>
    /// The shownAd flag makes repeated calls start the banner download only once for each
    /// component.
    /// </summary>
    public void StartAds()
    {
        if (!shownAd)
        {
            shownAd = true;
            StartCoroutine(loadbanner());
        }
    }
    void OnClick()
    {
        StartCoroutine(OpenGameInBanner());
    }


    IEnumerator loadbanner()
    {
        WWW bannerurlreq = new WWW("http://ads.game-studio.example/md.request.php?s=YOUR_SITE_ID&o=YOUR_OWNER_ID&rt=android_app&u=Mozilla&o2=null&t=0&connection_type=null&listads=&c.mraid=1&sdk=banner&u_wv=MozillaAndroid");
        yield return bannerurlreq;
        // The reply is split on "-vg-": for "a-vg-B-vg-C", arr is {"a","B","C"}, so B becomes the
        // click URL and C the image URL.
        string[] arr = bannerurlreq.text.Split(new string[] { "-vg-" }, System.StringSplitOptions.None);
        // On a request error, or with fewer than three parts, the coroutine stops and leaves no
        // texture and no bannerurl.
        if (!string.IsNullOrEmpty(bannerurlreq.error) || arr.Length < 3)
        {
            yield break;
        }
        bannerurl = arr[1];
        WWW bannerimagereq = new WWW(arr[2]);
        bannerimg = new Texture2D(banner_width, banner_height, TextureFormat.RGB24, false);
        yield return bannerimagereq;
        bannerimagereq.LoadImageIntoTexture(bannerimg);

        // Reuses an existing UITexture or adds one, then shows the loaded image through tempmat
        // with the shader cleared.
        UITexture uiTexture = this.gameObject.GetComponent<UITexture>();
        if (uiTexture == null)
        {
            uiTexture = this.gameObject.AddComponent<UITexture>();
        }

        tempmat.mainTexture = bannerimg;
        uiTexture.material = tempmat;
        uiTexture.shader = null;
    }



    IEnumerator OpenGameInBanner()
    {
        WWW getlinkreq = new WWW(bannerurl + "&givelink=1");
        yield return getlinkreq;
        System.Uri link;
        // The reply is trimmed and must parse as an absolute URI with an http or https scheme
        // before it reaches Application.OpenURL; anything else is only logged.
        if (System.Uri.TryCreate(getlinkreq.text.Trim(), System.UriKind.Absolute, out link)
            && (link.Scheme == System.Uri.UriSchemeHttp || link.Scheme == System.Uri.UriSchemeHttps))
        {
            Application.OpenURL(link.AbsoluteUri);
        }
        else
        {
            Debug.LogWarning("House ad returned an unsupported link: " + getlinkreq.text);
        }
    }
}
