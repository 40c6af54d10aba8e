/*
 * Runs the main menu: it shows the stored best score and total distance, animates scrolling ground
 * and spinning wheels every frame, and sends button presses to sound, scene fading, ads and store
 * pages. Escape opens a quit popup whose buttons either exit or close it. Ad-removal purchases go
 * through the billing plugin. The buttons set a wait flag that OnGUI draws as a dimmed overlay,
 * and the billing callbacks clear it; on success they store inAppPurchased and hide the banner ad.
 */
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

public class MainMenuUIManager : MonoBehaviour
{
    public Material[] Land;
    public GameObject[] Wheels;
    public float scrollSpeed = 1.2f;
    public float CarSpeed;
    public Text highScore;
    public Text totalDistance;
    public GameObject PopForQuit;
    /// <summary>
    /// Set by the purchase and restore buttons and cleared by the billing callbacks; while it is
    /// true, OnGUI draws the wait overlay.
    /// </summary>
    private bool showPurchaseMessage = false;
    private GUIStyle currentStyle;

    void Start()
    {
        // PlayerPrefs returns 0 for keys not yet written, so a first launch shows 0 and 0.00; F2
        // keeps two decimals, e.g. 12.5 shows as 12.50.
        highScore.text = " " + PlayerPrefs.GetInt("HighScore");
        totalDistance.text = " " + PlayerPrefs.GetFloat("TotalDistance").ToString("F2");
        FindObjectOfType<CrossPromotion>().GetComponent<CrossPromotion>().showCPIcon();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape, which Unity also raises for the Android back key, only opens the
            // confirmation popup and requests an interstitial; quitting waits for OkPressed.
            QuitApplication();
        }
        PlaneMove();
        CarRunningState();
    }

    void QuitApplication()
    {
        PopForQuit.SetActive(true);
        FindObjectOfType<AdsInappManager>().GetComponent<AdsInappManager>().showInterstitialAd();
    }

    public void OkPressed()// ok button click
    {
        Debug.Log("QUIT");
        Application.Quit();
    }

    public void CancelPressed()// cancel button click
    {
        PopForQuit.SetActive(false);
    }

    void PlaneMove()
    {
        // The offset is derived from total time, not added per frame, so with scrollSpeed 1.2 the
        // V offset is -12 after ten seconds; the texture's wrap mode decides how it repeats.
        float offset = Time.time * scrollSpeed;//plane moving logic
        for (int i = 0; i < Land.Length; i++)
        {
            Land[i].mainTextureOffset = new Vector2(0f, -offset);
        }
    }

    public void OnClickPlayButton()
    {
        GameObject.Find("SoundManager").GetComponent<SoundManager>().ButtonSoundClip();
        Initiate.Fade("Loading2", Color.black, 1.0f);
        FindObjectOfType<CrossPromotion>().GetComponent<CrossPromotion>().hideCPIcon();
        FindObjectOfType<AdsInappManager>().GetComponent<AdsInappManager>().showInterstitialAd();
        
    }

    public void OnClickRateUsButton()
    {
        GameObject.Find("AdsInappManager").GetComponent<AdsInappManager>().showRateUs();
    }

    public void OnClickPrivacyButton()
    {
        GameObject.Find("AdsInappManager").GetComponent<AdsInappManager>().ShowPrivacyPolicy();
    }

    public void OnClickMoreButton()
    {
        GameObject.Find("AdsInappManager").GetComponent<AdsInappManager>().showMoreApps();
    }

    void CarRunningState()
    {
        // Each wheel turns Time.deltaTime * CarSpeed degrees about its local X axis, e.g. 360 *
        // 0.016 = 5.76 degrees in one 60 fps frame; Wheels needs at least four entries.
        Wheels[0].transform.Rotate(Time.deltaTime * CarSpeed, 0, 0);// wheel Rotation logic
        Wheels[1].transform.Rotate(Time.deltaTime * CarSpeed, 0, 0);// wheel Rotation logic
        Wheels[2].transform.Rotate(Time.deltaTime * CarSpeed, 0, 0);// wheel Rotation logic
        Wheels[3].transform.Rotate(Time.deltaTime * CarSpeed, 0, 0);// wheel Rotation logic
    }
    void OnEnable()
    {
        // We should always start with the request; otherwise app may miss some callbacks from server.
        NPBinding.Billing.RequestForBillingProducts(NPSettings.Billing.Products);

        // Register for listening to events.
        Billing.DidFinishRequestForBillingProductsEvent 	+= OnDidFinishRequestForBillingProducts;
        Billing.DidFinishProductPurchaseEvent  			+= OnDidFinishTransaction;
        Billing.DidFinishRestoringPurchasesEvent 			+= OnDidFinishRestoringPurchases;
    }

    /// <summary>
    /// The billing events are static, so unsubscribing here mirrors OnEnable and stops them calling
    /// this component once it is disabled or destroyed.
    /// </summary>
    void OnDisable ()
    {
        // Remove all event handlers
        Billing.DidFinishRequestForBillingProductsEvent 	-= OnDidFinishRequestForBillingProducts;
        Billing.DidFinishProductPurchaseEvent  			-= OnDidFinishTransaction;
        Billing.DidFinishRestoringPurchasesEvent 			-= OnDidFinishRestoringPurchases;
    }

    private void OnDidFinishRequestForBillingProducts (BillingProduct[] _products, string _error)
    {
        Debug.Log(string.Format("Billing products request finished. Error = {0}.", _error));

        if (_products != null)
        {
            Debug.Log(string.Format("Totally {0} billing products information were received.", _products.Length));

            foreach (BillingProduct _product in _products)
                Debug.Log(_product.ToString());
        }
    }

    private void OnDidFinishTransaction (BillingTransaction _transaction)
    {
        //hide pending notication
        showPurchaseMessage = false;

        // Only a verified and completed purchase records inAppPurchased = 1 and hides the banner;
        // any other outcome just removes the overlay. PlayerPrefs.Save writes the flag to disk
        // right away.
        if (_transaction.VerificationState == eBillingTransactionVerificationState.SUCCESS && _transaction.TransactionState == eBillingTransactionState.PURCHASED)
            {
                ((AdsInappManager)FindObjectOfType(typeof(AdsInappManager))).gameObject.GetComponent<AdsInappManager>().hideBannerAd();
                PlayerPrefs.SetInt("inAppPurchased", 1);
                PlayerPrefs.Save();
            }
    }

    private void OnDidFinishRestoringPurchases (BillingTransaction[] _transactions, string _error)
    {
  showPurchaseMessage = false;
        // Only the first transaction's state is checked; a null or empty array, or a first entry
        // that is not RESTORED, leaves the stored flag unchanged.
        if(_transactions != null && _transactions.Length > 0 && _transactions[0].TransactionState == eBillingTransactionState.RESTORED )
        {
            PlayerPrefs.SetInt("inAppPurchased", 1);
            PlayerPrefs.Save();

            ((AdsInappManager)FindObjectOfType(typeof(AdsInappManager))).gameObject.GetComponent<AdsInappManager>().hideBannerAd();
        }


    }

    public void removeAdsClicked()
    {
        showPurchaseMessage = true;
        // Buys the first product in the plugin's billing settings; the overlay stays until
        // OnDidFinishTransaction clears the flag.
        NPBinding.Billing.BuyProduct(NPSettings.Billing.Products[0]);
    }

    public void restorePurchaseClicked()
    {
        showPurchaseMessage = true;
        NPBinding.Billing.RestorePurchases();
    }

    void OnGUI()
    {
        if (showPurchaseMessage)
        {
            InitStyles();

            // Turn on the background grayner
            GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty, currentStyle);

            string notification = "Please wait while processing your purchase...";

            // Show purchase parsing notification
            float reducedBy = 768;
            // Scales the font against a 768-pixel reference height: 42 at 768, 84 at 1536. This
            // changes the default skin's label size for later GUI.Label calls too.
            GUI.skin.label.fontSize = Mathf.RoundToInt(Screen.height / reducedBy * 42);
            GUI.Label(new Rect(10, 500, Screen.width, Screen.height), notification);
        }
    }


    void InitStyles()
    {
        // Built lazily here because GUI.skin can only be read during OnGUI.
        if (currentStyle == null)
        {
            currentStyle = new GUIStyle(GUI.skin.box);
            currentStyle.normal.background = MakeTex(10, 10, new Color(0f, 0f, 0f, 0.75f));
        }
    }


    private Texture2D MakeTex(int width, int height, Color col)
    {
        Color[] pix = new Color[width * height];
        for (int i = 0; i < pix.Length; i++)
            pix[i] = col;

        Texture2D result = new Texture2D(width, height);
        result.SetPixels(pix);
        // Apply uploads the filled pixels to the GPU so the overlay shows the colour.
        result.Apply();

        return result;
    }
}
