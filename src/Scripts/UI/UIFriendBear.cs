/*
 * Runs a face-editing screen: the player picks one of four models from a horizontal scroll list,
 * loads a photo through DraberoNative's pick-image events, adjusts it with held scale and rotate
 * buttons, and saves it. Initialize caches the scene objects and hooks the pick events, Open reads
 * the stored face and name from UserBossManager and selects a model, and Update applies whichever
 * button is held, once per frame. Saving hides the eyes and head, copies a square of the rendered
 * screen at the end of a frame, scales it to 256 by 256, writes a PNG and records it under face id
 * 100. The save button's interactable state doubles as the unsaved-changes flag that confirmSave
 * checks on exit.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using PelbeLor.Native;
using PelbeLor.Library.Unity;

public class UIFriendBear : UIBase
{

	#region STEP_SIZE

	/// <summary>
	/// Scroll x from the previous OnScrollValueChanged call, used to detect that the list has
	/// stopped moving.
	/// </summary>
	private float m_preModelFocusPosX = 0.0f;
	public Color[] ButtonColors;
    public Sprite[] EditBearHead;
    public Sprite[] EditBaerBody;

    /// <summary>
    /// Scaled 256 by 256 face from the last save; the previous one is destroyed before it is
    /// replaced.
    /// </summary>
    private Texture2D m_tex;
    /// <summary>
    /// Texture built from a picked photo and owned by this screen; it is destroyed when a new photo
    /// arrives and on Close.
    /// </summary>
    private Texture2D m_loadTexture;
    private GameObject m_modelEyes;
    private GameObject m_modelHead;
    private const string kModelIconZoomIn = "ItemIconZoomIn";
    private const float m_kScaleValue = 0.05f;
    private const float m_kRotateValue = 1.0f;
    /// <summary>
    /// Size of the captured face square as a fraction of Screen.height; the next rate gives the
    /// square's bottom edge the same way (see screenAndMakeTexture).
    /// </summary>
    private const float m_kFaceWidthRate = 0.225352f;
    private const float m_kFaceStepHeightRate = 0.332740f;
    private float m_scaleValue = 0.0f;
    private float m_rotateValue = 0.0f;
    /// <summary>
    /// Button held down right now; Update acts on it every frame until OnUpButton resets it.
    /// </summary>
    private UIFriendButtonType m_currentDownButton = UIFriendButtonType.Invaild;
    private int m_currentFaceModelId = 0;
    private float m_modelPosStepX = 0;
    private float m_stepPosX = 0;
    #endregion

    #region USER_MAKE
    private Image m_outfitModel;
    private Image m_outfitModelHead;
    private Animator m_aniFocusModel;
    private Image m_imgFocusModel;
    private List<Image> m_modelIconList;
    private int m_currentModelId = 0;
    private ScrollRect m_modelScrollRect;
    private RectTransform m_userRawImagePivot;
    private RectTransform m_rawImageRect;
    private RawImage m_rawImage;
    private InputField m_inputUserNameField;
    private ImageEvent m_rawImageEvent;
    private Text m_bossName;
    private Text m_btLoadText;
    private Text m_btSaveText;
    private Button m_btSave;
    private Button m_btSelect;
    private GameObject m_buttons;
    private Text m_initText;
    /// <summary>
    /// True once a face exists, either saved earlier or just picked; without it the edit buttons
    /// and name field stay locked.
    /// </summary>
    private bool m_isInitloadPhoto = false; 
	/// <summary>
	/// True when the shown image is a fresh 1x texture rather than the saved face shown at 3x;
	/// OnDownScale uses it to choose its minimum size.
	/// </summary>
	private bool m_isLoadUserPhoto = false; 
	private Text m_textBtFacebook;
	#endregion

	/// <summary>
	/// Holds scale up, scale down, rotate up and rotate down in that order; index 0 stands in for
	/// all four in OnDownButton, since setLoadImageButtonValue toggles them together.
	/// </summary>
	private List<Button> m_buttonsList;

	public override void Initialize ()
    {
        m_popUp = new UIPopUp(this.gameObject, 1, OnClickExit);

		TMonoSingleton<UIManager>.Instance.uiNotice.SetBestScoreActive(false);

		m_buttonsList = new List<Button>();

        m_btSelect = transform.Find("IconPanel/PanelDescription/Button").GetComponent<Button>();
        m_bossName = transform.Find("IconPanel/PanelDescription/BossName").GetComponent<Text>();
        m_userRawImagePivot = transform.Find("BearModelPanel/BearBearSet/MaskHead/PivotObject").GetComponent<RectTransform>();
        m_rawImage = transform.Find("BearModelPanel/BearBearSet/MaskHead/PivotObject/RawImage").GetComponent<RawImage>();
        m_rawImageEvent = m_rawImage.GetComponent<ImageEvent>();
        m_inputUserNameField = transform.Find("BearModelPanel/BearBearSet/InputField").GetComponent<InputField>();
        
		var placeHolderText = m_inputUserNameField.transform.Find("Placeholder").GetComponent<Text>();
		placeHolderText.text = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.custombear.name.type");
		placeHolderText.font = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont("ui.custombear.name.type");

        m_rawImageRect = m_rawImage.GetComponent<RectTransform>();
        m_modelEyes = transform.Find("BearModelPanel/Eyes").gameObject;
        m_modelHead = transform.Find("BearModelPanel/ImageHead").gameObject;
        m_outfitModel = transform.Find("BearModelPanel/Body").GetComponent<Image>();
        m_outfitModelHead = transform.Find("BearModelPanel/ImageHead").GetComponent<Image>();
        m_imgFocusModel = transform.Find("IconPanel/PanelModel/ImgFocusModel").GetComponent<Image>();
        m_aniFocusModel = m_imgFocusModel.gameObject.GetComponent<Animator>();

		// Four model slots across a normalized scroll range of 0 to 1 give a step of 1/3 per slot;
		// half a step is kept for the snapping offset.
		m_modelPosStepX = 1f / 3f;
		m_stepPosX = 1f / 2f;
        #region INFO_INIT

        m_currentDownButton = UIFriendButtonType.Invaild;
        m_currentFaceModelId = 0;
        m_currentModelId = 0;

        #endregion

        #region MAE_BOSS

        m_modelIconList = new List<Image>();
        m_modelScrollRect = transform.Find("IconPanel/PanelModel").GetComponent<ScrollRect>();

        // Expects children Image0 to Image3, one per model; indices 0 to 3 are the only model ids
        // that the rest of the class accepts.
        for (int i=0; i <= 3;i++)
        {
            m_modelIconList.Add(m_modelScrollRect.transform.Find("ModelGrid/Image" + i).GetComponent<Image>());
        }
        m_currentModelId = 0;
        #endregion

        #region ADD_BUTTON_UI
        
        m_btSave = transform.Find("BearModelPanel/Buttons/BtSave").GetComponent<Button>();
        m_btLoadText = transform.Find("BearModelPanel/Buttons/BtLoad/Text").GetComponent<Text>();
        m_btSaveText = transform.Find("BearModelPanel/Buttons/BtSave/Text").GetComponent<Text>();

        
        
            m_buttonsList.Add(transform.Find("BearModelPanel/Buttons/ScaleButtons/BtScaleUp").GetComponent<Button>());
            m_buttonsList.Add(transform.Find("BearModelPanel/Buttons/ScaleButtons/BtScaleDown").GetComponent<Button>());
            m_buttonsList.Add(transform.Find("BearModelPanel/Buttons/RotateButtons/BtScaleUp").GetComponent<Button>());
            m_buttonsList.Add(transform.Find("BearModelPanel/Buttons/RotateButtons/BtScaleDown").GetComponent<Button>());
        m_initText = m_rawImageRect.transform.Find("Text").GetComponent<Text>();
        m_buttons = m_btSave.transform.parent.gameObject;

		m_textBtFacebook = transform.Find("BearModelPanel/Buttons/BtFacebook/Text").GetComponent<Text>();

        #endregion
		
		#region ADD_EVENT
		// Photos arrive asynchronously through these events, so OnPickImage may run at any time
		// after Initialize.
		DraberoNative.Instance.OnPickImageSuccessEvent += OnPickImage;
		DraberoNative.Instance.OnPickImageFailedEvent += OnPickImageFailed;
        #endregion
		
		TMonoSingleton<UIManager>.Instance.CheckIphoneXTransform(transform.Find("IconPanel"),true);
        TMonoSingleton<UIManager>.Instance.CheckIphoneXTransform(transform.Find("BearModelPanel/Buttons"), false);
    }
    private void initUserBossValues()
    {
        // An empty name stored for face id 100 means no face was ever saved, so the screen shows
        // the placeholder name, a gray image and the load prompt.
        if (UserBossManager.Instance.GetUserBossName(100).Equals(string.Empty))
        {

			m_inputUserNameField.text = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.custombear.name.type");
			m_inputUserNameField.textComponent.font = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont("ui.custombear.name.type");

            m_isInitloadPhoto = false;
            m_initText.text = "Load Photo";
            m_initText.gameObject.SetActive(true);
            m_rawImage.color = Color.gray;
            m_isLoadUserPhoto = false;
            initImagePosValues();
        }
        else
        {
            initImageValues();
            m_initText.gameObject.SetActive(false);
            m_rawImage.texture = UserBossManager.Instance.GetUserBossFace(100);
            // A saved face is drawn with a 3 by 3 uvRect and a tripled size, which is why
            // OnDownScale uses a factor of 3 when m_isLoadUserPhoto is false.
            m_rawImage.uvRect = new Rect(0, 0, 3, 3);
            m_rawImageRect.sizeDelta = new Vector2(m_rawImageRect.sizeDelta.x *3, m_rawImageRect.sizeDelta.y*3);
            m_rawImage.SetNativeSize();
            m_isInitloadPhoto = true;
            m_isLoadUserPhoto = false;
            m_inputUserNameField.text = UserBossManager.Instance.GetUserBossName(100);
            // Showing an already saved face is not an unsaved change, so saving starts disabled.
            SetSaveButtonInteractable(false);

        }

    }

    /// <summary>
    /// Shows a face texture supplied from outside this class at 256 by 256 with a 1x uvRect, and
    /// marks it as an unsaved change.
    /// </summary>
    public void SetFaceRawImage(Texture faceTexture)
    {
        m_rawImage.texture = faceTexture;
        initImageValues();
        m_rawImage.uvRect = new Rect(0, 0, 1f, 1f);
        m_rawImageRect.sizeDelta = new Vector2(256, 256);

        m_isInitloadPhoto = true;
        m_isLoadUserPhoto = true;
        SetSaveButtonInteractable(true);
        setCurrentmodelInfo(m_currentModelId);
    }

    private void initImageValues()
    {
        m_rawImage.color = Color.white;
        initImagePosValues();
        m_initText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Resets both the pivot and the image to identity so that earlier scale, rotate and
    /// recentering steps are undone.
    /// </summary>
    private void initImagePosValues()
    {
        m_userRawImagePivot.localScale = Vector3.one;
        m_userRawImagePivot.localPosition = Vector3.zero;
        m_userRawImagePivot.localRotation = Quaternion.Euler(0, 0, 0);
        m_rawImageRect.localScale = Vector3.one;
        m_rawImageRect.localPosition = Vector3.zero;
        m_rawImageRect.localRotation = Quaternion.Euler(0, 0, 0);
    }

    public override void Open()
    {
		TMonoSingleton<UIManager>.Instance.PopUpOpen();
		TMonoSingleton<UIManager>.Instance.uiNotice.SetBestScoreActive(false);

		m_loadTexture = null;
		// Save is disabled before initUserBossValues runs, so only a real edit later on can enable
		// it again.
		SetSaveButtonInteractable(false);
        initUserBossValues();

        m_currentModelId = (int)UserBossManager.Instance.CurrentUserBossType;
        // Without a face the stored boss type is ignored and the first model is shown.
        if (!m_isInitloadPhoto )
        {
            m_currentModelId = 0;
        }
        setCurrentmodelInfo(m_currentModelId);
        // Scrolls the list to the chosen model; for index 2 the position is 2 × (1/3 − 0.012) ≈
        // 0.643.
        fixCurrentScroll(m_currentModelId);

		m_btLoadText.text = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.photo.load");
		m_btLoadText.font = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont("ui.photo.load");
		m_btSaveText.text = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.photo.save");
		m_btSaveText.font = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont("ui.photo.save");

		m_textBtFacebook.text = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.facebook.photo.button");
		m_textBtFacebook.font = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont("ui.facebook.photo.button");
		
		base.Open();
    }

    public override void Close()
    {
        // Frees the picked photo's texture; the reference is not cleared here, and Open sets it to
        // null on the next opening.
        if(m_loadTexture != null) {
            GameObject.Destroy(m_loadTexture);
        }
		TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxButton, false);
		TMonoSingleton<UIManager>.Instance.PopUpClose();
		TMonoSingleton<UIManager>.Instance.uiNotice.SetBestScoreActive(true);
        base.Close();
		// Opens the options screen after this one closes, so closing always returns there.
		TMonoSingleton<UIManager>.Instance.UiOption.Open();
    }

    /// <summary>
    /// Holding a button scales by 0.05 or rotates by 1 degree on each frame until release, so the
    /// speed depends on frame rate.
    /// </summary>
    void Update()
    {
        switch (m_currentDownButton)
        {
            case UIFriendButtonType.ScaleUp:
                OnDownScale(true);
                break;
            case UIFriendButtonType.ScaleDown:
                OnDownScale(false);
                break;
            case UIFriendButtonType.RotateLeft:
                OnDownRotate(false);
                break;
            case UIFriendButtonType.RotateRigth:
                OnDownRotate(true);
                break;
            default:
                break;
        }
    }

    public void OnDownButton(int buttonType)
    {

        // Presses are ignored while the edit buttons are locked, which stops Update from changing
        // an image that has not been loaded.
        if (m_buttonsList[0].interactable)
        {
            m_currentDownButton = (UIFriendButtonType)buttonType;
        }
        else
        {
            m_currentDownButton = UIFriendButtonType.Invaild;
        }

    }
    public void OnUpButton()
    {
        m_currentDownButton = UIFriendButtonType.Invaild;
    }

    public void OnDownScale(bool isUp)
    {
        SetSaveButtonInteractable(true);
        m_scaleValue = isUp ? m_kScaleValue : -m_kScaleValue;
        // Minimum size check: a fresh photo stops shrinking below 230 units, a saved 3x face below
        // 690. E.g. sizeDelta 256 at scale 0.9 gives 230.4, so one more step to about 0.85 is
        // allowed, and the step after that is refused.
        int calScale= m_isLoadUserPhoto ? 1 : 3;
        if (!isUp)
        {
            if( (m_userRawImagePivot.localScale.x * m_rawImageRect.sizeDelta.x) < (230 * calScale) 
                || (m_userRawImagePivot.localScale.y * m_rawImageRect.sizeDelta.y) < (230 * calScale))
            {
                return;
            }
        }
        m_userRawImagePivot.localScale += new Vector3(m_scaleValue,m_scaleValue,0);
        // Detaching the image, zeroing the pivot's position and reattaching it keeps the image
        // where it is on screen but puts the pivot back at the mask centre, so the next scale or
        // rotation turns around the centre.
        m_rawImageRect.SetParent(m_userRawImagePivot.parent);
        m_userRawImagePivot.localPosition = Vector3.zero;
        m_rawImageRect.SetParent(m_userRawImagePivot);
    }

    public void OnDownRotate(bool isRight)
    {
        SetSaveButtonInteractable(true);
        // Right adds 1 degree to the pivot's z angle and left subtracts 1, since the value is
        // subtracted below.
        m_rotateValue = isRight ? -m_kRotateValue : m_kRotateValue;
        m_userRawImagePivot.localRotation = Quaternion.Euler(0, 0, m_userRawImagePivot.localRotation.eulerAngles.z-m_rotateValue);
        m_rawImageRect.SetParent(m_userRawImagePivot.parent);
        m_userRawImagePivot.localPosition = Vector3.zero;
        m_rawImageRect.SetParent(m_userRawImagePivot);
    }

    public void OnClickExit()
    {
        confirmSave();
    }

    public void OnScrollValueChanged(Vector2 vec2)
    {
		// Maps the normalized scroll x to a slot with a quarter-step lead of 0.125. E.g. x = 0.3
		// gives (0.3 + 0.125) / (1/3) = 1.275, so slot 1; x = 1.0 gives 3.375, so slot 3.
		int currentIndex = Mathf.FloorToInt((vec2.x + m_stepPosX * 0.25f) / m_modelPosStepX);

        if (currentIndex >= 0 && currentIndex <= 3 && currentIndex != m_currentModelId)
        {
			TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxList_focus, false);
            setCurrentmodelInfo(currentIndex);
        }

        // When the list has nearly stopped (moved less than 0.00005 since the last call) and
        // models 1 or 3 are focused, it snaps to that model's position.
        if (m_currentModelId != 0 && m_currentModelId != 2 && Mathf.Abs(vec2.x - m_preModelFocusPosX) < 0.00005f)
        {
            fixCurrentScroll(m_currentModelId);
        }

        m_preModelFocusPosX = vec2.x;
    }

    private void fixCurrentScroll(int index)
    {
        // Each slot sits at index × (1/3 − 0.012), so slot 3 maps to about 0.964 and not to 1.
        m_modelScrollRect.horizontalNormalizedPosition = index * (m_modelPosStepX - 0.012f);
    }

    private void iconSetVisible(Image img, bool isVisible)
    {
        // Alpha 0 hides an icon without turning it off, so the layout of the scroll grid stays the
        // same.
        img.color = new Color(1, 1, 1, isVisible ? 1f : 0f);
    }

    private void setLoadImageButtonValue(bool isActive)
    {
        m_btSelect.gameObject.SetActive(isActive);
        m_inputUserNameField.interactable = isActive;
        // The image's own load button is enabled exactly when the other edit controls are locked.
        m_rawImageEvent.setButtonLoadActive(!isActive);
        foreach (var button in m_buttonsList)
        {
            button.interactable = isActive;
        }  
    }

    private void setCurrentmodelInfo(int modelNumId)
    {
        if (modelNumId >= 0 && modelNumId <= 3)
        {
            // Shows all icons, then hides the newly focused one because its sprite is shown in the
            // focus image instead; showing the old id would undo the hide when both ids match, so
            // that case is hidden again.
            foreach (var img in m_modelIconList)
            {
                iconSetVisible(img, true);
            }
            iconSetVisible(m_modelIconList[modelNumId], false);
            iconSetVisible(m_modelIconList[m_currentModelId], true);
            if (modelNumId == m_currentModelId)
            {
                iconSetVisible(m_modelIconList[m_currentModelId], false);
            }
            m_imgFocusModel.sprite = m_modelIconList[modelNumId].sprite;
            m_aniFocusModel.Play(kModelIconZoomIn);
            m_currentModelId = modelNumId;

			// EditBaerBody and EditBearHead are indexed by model id, so each needs at least four
			// entries.
			m_outfitModel.sprite = EditBaerBody[m_currentModelId];
			m_outfitModelHead.sprite = EditBearHead[m_currentModelId];

            if (!m_isInitloadPhoto)
            {
                setLoadImageButtonValue(false);
            }
            else
            {
                setLoadImageButtonValue(true);
                // Select is disabled when this model is already the current user boss type.
                if ((int)UserBossManager.Instance.CurrentUserBossType == modelNumId)
                {
                    m_btSelect.interactable = false;
                }
                else
                {
                    m_btSelect.interactable = true;
                }
            }
            // Model 3 has no name string and hides all the editing parts; confirmSave also skips
            // the save prompt for it.
            if (modelNumId >= 3)
            {
                m_bossName.text = "None";
                ActiveModels(false);
            }
            else
            {
                m_bossName.text = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.mask.name." +modelNumId.ToString("00"));
				m_bossName.font = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont("ui.mask.name." + modelNumId.ToString("00"));
                ActiveModels(true);
            }
        }
    }

    public void ActiveModels(bool isActive)
    {
        m_buttons.SetActive(isActive);
        m_inputUserNameField.gameObject.SetActive(isActive);
        m_userRawImagePivot.transform.parent.gameObject.SetActive(isActive);
        m_modelEyes.SetActive(isActive);
    }

   
    public void OnClickEditField(string str)
    {
		// Typing counts as an unsaved change only once there is a face to save.
		if (m_isInitloadPhoto) 
		{
			SetSaveButtonInteractable(true);
		}
    }


    public void OnClickLoadPhoto()
    {
        DraberoNative.Instance.PickImage();
    }

	public void OnClickFaceBookPhoto()
	{
		TMonoSingleton<UIManager>.Instance.UIFaceBookFriend.Open(false);
	}
	
	public void OnClickSavePhoto()
    {

		// After the capture finishes, a message appears, and its OK button makes this model the
		// current boss and refreshes the model info so Select turns off.
		savePhoto(() => 
        {
			TMonoSingleton<UIManager>.Instance.UiPopUpMessage.Open(TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.costumbear.save"),
                TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont("ui.costumbear.save"),MessagePopUpType.Ok, () =>
                {
					TMonoSingleton<UserBossManager>.Instance.SetCurrentUserBoss((EditBossType)m_currentModelId);
                    
                    setCurrentmodelInfo(m_currentModelId);
                }, null);
        });

    }

    private void savePhoto(Action endFunc=null)
    {
        // If the name still equals the placeholder text, it is replaced with the default name for
        // the current model before saving.
        if (m_inputUserNameField.text.Equals(TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.custombear.name.type")))
        {
            m_inputUserNameField.text = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.costombear.name." +m_currentModelId.ToString("00"));
        }
        StartCoroutine(screenAndMakeTexture(endFunc));
    }

    public void OnClickSelect()
    {
        TMonoSingleton<UserBossManager>.Instance.SetCurrentUserBoss((EditBossType)m_currentModelId);
        confirmSave();
        
    }

    private void confirmSave()
    {
        // An enabled save button means there are unsaved edits; in that case OK sets the boss and
        // saves before closing, while cancel closes without saving.
        if (m_btSave.interactable&&m_currentModelId!=3)
        {
			TMonoSingleton<UIManager>.Instance.UiPopUpMessage.Open(TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.costumbear.confirm"),
                TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont("ui.costumbear.confirm"), MessagePopUpType.OkAndCanCel, () =>
                {
                    TMonoSingleton<UserBossManager>.Instance.SetCurrentUserBoss((EditBossType)m_currentModelId);
                    savePhoto(Close);
                }
                , Close);
        }
        else
        {
            Close();
        }
    }
	
	public void OnPickImageFailed(string strData) 
    {
        initImagePosValues();

    }

	/// <summary>
	/// strData holds base64-encoded image bytes; LoadImage resizes the 2 by 2 texture to the
	/// decoded image's size, and SetNativeSize then matches the RawImage to it.
	/// </summary>
	public void OnPickImage(string strData)
	{
        if (m_loadTexture != null)
        {
            GameObject.Destroy(m_loadTexture);
        }
        m_loadTexture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
        m_loadTexture.LoadImage(Convert.FromBase64String(strData));
        initImageValues();
        m_rawImage.texture = m_loadTexture;
        m_rawImage.uvRect = new Rect(0, 0, 1f, 1f);

        m_rawImage.SetNativeSize();

		m_isInitloadPhoto = true;
		m_isLoadUserPhoto = true;


		SetSaveButtonInteractable(true);

        setCurrentmodelInfo(m_currentModelId);

	}

    /// <summary>
    /// Hides the eyes and head so that only the photo under the mask is captured, then waits for
    /// the end of the frame so ReadPixels reads the finished screen.
    /// </summary>
    IEnumerator screenAndMakeTexture(Action endFunc)
    {
        m_modelEyes.SetActive(false);
        m_modelHead.SetActive(false);
        yield return new WaitForEndOfFrame();
        int width = (int)(m_kFaceWidthRate * Screen.height);
        int stepHeight = (int)(m_kFaceStepHeightRate * Screen.height);
        // The capture square is centred horizontally. E.g. on 1920 by 1080 the width is
        // (int)243.38 = 243, the bottom is (int)359.36 = 359 and the left edge is (1920 − 243) / 2
        // = 838.
        int stepWidth = (Screen.width - width) / 2;
        Texture2D tex = new Texture2D(width, width, TextureFormat.ARGB32, false);

        tex.ReadPixels(new Rect(stepWidth,stepHeight,width, width), 0, 0);
        if (m_tex != null)
        {
            GameObject.Destroy(m_tex);
        }
		// Only the scaled copy is kept in m_tex; the full-size capture is destroyed right after.
		m_tex = TMonoSingleton<UserBossManager>.Instance.ScaleTexture(tex, 256, 256);
        GameObject.Destroy(tex);
        width = 256;
        m_currentFaceModelId = 100;
        m_tex.Apply();
        byte[] bytes = m_tex.EncodeToPNG();
        // The same tick string names the PNG file and is passed to SetUserBossFace, which ties the
        // stored face to that file.
        string dateString = DateTime.UtcNow.Ticks.ToString();
        string path = Application.persistentDataPath + @"/userBossFace" + dateString + ".png";
        File.WriteAllBytes(path, bytes);
        m_modelEyes.SetActive(true);
        m_modelHead.SetActive(true);
        UserBossManager.Instance.SetUserBossFace(m_currentFaceModelId, m_inputUserNameField.text,dateString);
        // The capture is now stored, so save is disabled again and the model info is refreshed
        // before the callback runs.
        SetSaveButtonInteractable(false);
        setCurrentmodelInfo(m_currentModelId);
        if (endFunc != null)
        {

            endFunc();
        }
    }

	/// <summary>
	/// Sets the save button's state only when it differs from the current one.
	/// </summary>
	public void SetSaveButtonInteractable(bool isInteractable)
	{
		if (m_btSave.interactable == isInteractable)
		{
			return;
		}
		m_btSave.interactable = isInteractable;
	}
}
