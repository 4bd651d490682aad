/*
 * Drives the main HUD. Button handlers play the click sound through GC.SAC and open panels, and
 * the customisation modes are kept as flags on gameController. The class also refreshes the
 * currency labels and grants the daily-login and cure-event rewards. Every frame Update clamps the
 * camera field of view and shows or hides the reward and event panels to match GC's flags. GC is
 * looked up in Start, and most handlers use it without checking for null, so a gameController must
 * be present.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class uiController : MonoBehaviour
{
	// Основные ссылки на компоненты
    public GameObject zoomInButton;
	public GameObject zoomOutButton;

	public GameObject inventoryLayer;
	public GameObject dailyRewardLayer;
    public GameObject cureEventLayer;
	public GameObject cureShopLayer;
	public GameObject customLayer;

    public GameObject ponySelectorLayer;
	public GameObject secondCamera;
	
	public Button createPonyButton;

    public GameObject buttons;
    /// <summary>
    /// Index 0 holds bits and index 1 holds rubies; UpdateText writes the same string to both the
    /// text and its outline.
    /// </summary>
    public StateLabel[] labels;

    public GameObject gameMenuLayer;

	public Button mainCustomButton;
	public Button[] customButtons;

	public GameObject rateusWindow;

	public GameObject mapLayer;

	public GameObject furShopLayer;
	public GameObject customFurLayer;

	public GameObject createPonyLayer;
    public GameObject giftWindow;

	public GameObject followPonyWindow;
	public GameObject followPonyBackground;

	// Ассеты меню кастомизации пони
	public GameObject hatSelectionWindow;
    public GameObject clothSelectionWindow;
    public GameObject glassesSelectionWindow;
	
	// Все лейблы в интерфейсе
	[Serializable]
	public class StateLabel
	{
		public GameObject text;
		public GameObject outline;
	}
    
    // Границы игровой камеры
	private float minimumFOV;
    private float maximumFOV;

    // Ссылка на игровой контроллер
    gameController GC;
    
    void Start () 
	{
        GC = FindObjectOfType<gameController>();
        
        secondCamera.SetActive(false);

        if (GC != null)
        {
            UpdateText("BITS", GC.bitsAmount.ToString());
            UpdateText("RUBY", GC.rubiesAmount.ToString());
        }
		
		// Скрываем кнопку кастомизации на картах
		bool isShopScene = (SceneManager.GetActiveScene().name == "TestMapBarbershop" 
		|| SceneManager.GetActiveScene().name == "TestMapStreet" 
		|| SceneManager.GetActiveScene().name == "TestMapBeach");
		mainCustomButton.gameObject.SetActive(!isShopScene);
	}
	
	void OnLevelWasLoaded(int level)
	{
		// Street, beach and barbershop maps cap the field of view at 51 and other scenes at 60.
		// Each load resets the camera to that cap.
		maximumFOV = ((SceneManager.GetActiveScene().name == "TestMapStreet" 
		|| SceneManager.GetActiveScene().name == "TestMapBeach" 
		|| SceneManager.GetActiveScene().name == "TestMapBarbershop") ? 51 : 60);
		Camera.main.fieldOfView = maximumFOV;
	}

    // Обработчик нажатия кнопки покупки кристаллов
    public void cureShopPressed()
	{
        GC.SAC.playButtonSound();
        cureShopLayer.SetActive(true);
    }

    // Обработчик нажатия кнопки инвентаря
    public void InventoryPressed()
	{
        GC.SAC.playButtonSound();
        inventoryLayer.SetActive(true);
    }

    // Обработчик нажатия кнопки создания пони
    public void createPonyPressed()
	{
        GC.SAC.playButtonSound();
        createPonyLayer.SetActive(true);
    }
	
	// Обработчик нажатия кнопки вызова окна подарков
	public void giftWindowPressed()
	{
		GC.SAC.playButtonSound();
		giftWindow.SetActive(true);
	}

    // Обработчик нажатия кнопки кастомизации
    public void customPressed()
	{
        GC.SAC.playButtonSound();
        // The custom buttons follow the toggled flag, so a second press hides them again.
        GC.isCustomPressed = !GC.isCustomPressed;
		
        for (int i = 0; i < customButtons.Length; i++)
        {
			customButtons[i].gameObject.SetActive(GC.isCustomPressed);
        }
	}
	
	// Обработчик нажатия кнопки смены пони
	public void ponySelectorPressed(bool disableState = false)
	{
		// Whenever the selector is open, camera follow mode is switched off first. disableState
		// forces the selector closed instead of toggling it.
		if (ponySelectorLayer.activeSelf)
		{
			cameraController CC = FindObjectOfType<cameraController>();
			if (CC != null)
			{
				CC.customFollowMode = false;
			}
		}
		
		if (!disableState)
		{
			ponySelectorLayer.SetActive(!ponySelectorLayer.activeSelf);
		}
		else
		{
			ponySelectorLayer.SetActive(false);
		}
	}

    // Переход в режим кастомизации стен и пола
    public void customWallPressed()
    {
		// Отключаем панель кнопок кастомизации
		GameObject customGroup = GameObject.Find("Custom Buttons Group");
		
		if (customGroup != null)
		{
			for (int i = 0; i < customButtons.Length; i++)
			{
				customButtons[i].gameObject.SetActive(false);
			}

			GC.SAC.playButtonSound();
			ponySelectorLayer.SetActive(false);

			GC.adC.hideBanner();
			customGroup.transform.GetChild(0).gameObject.SetActive(true);
			GC.isCustomWallPressed = true;
			GC.isCustomItemsPressed = false;
			secondCamera.SetActive(true);
		}
    }
	
	// Переход в режим кастомизации обьектов
    public void customItemsPressed()
    {
		GC.SAC.playButtonSound();
		
		for (int i = 0; i < customButtons.Length; i++)
		{
			customButtons[i].gameObject.SetActive(false);
		}
			
		// Clearing isCustomPressed here means the next customPressed shows the buttons again.
		GC.isCustomPressed = false;
		GC.isCustomItemsPressed = true;
    }

	//-----------------------------------------------
	// Обработка нажатия кнопки окна оценки
    public void showRateWindow()
    {
        rateusWindow.SetActive(true);
    }

	//-----------------------------------------------
	// Кнопка получить награду в бонусном окошке
    public void DailyShow()
    {
        // A loginDays value of 1, 2 or 3 grants 100, 250 or 500 bits, and any other value grants
        // nothing. The counter then advances but is capped at 3, so day 3 stays 3 and later claims
        // keep giving 500.
        int loginDays = PlayerPrefs.GetInt("loginDays_0", 1);
		
		if (loginDays == 1)
		{
            GC.bitsAmount += 100;
		}
		else if (loginDays == 2)
		{
			GC.bitsAmount += 250;
		}
		else if (loginDays == 3)
		{
			GC.bitsAmount += 500;
		}

        UpdateText("BITS", GC.bitsAmount.ToString());
        GC.SaveWorld();
        // Clearing this flag makes Update hide dailyRewardLayer on the next frame.
        GC.isDailyRewardShowed = false;

        loginDays = Mathf.Min(loginDays + 1, 3);
        PlayerPrefs.SetInt("loginDays_0", loginDays);
        PlayerPrefs.SetInt("isClosed_0", 1);
        PlayerPrefs.Save();
    }

	//-----------------------------------------------
	// Кнопка получить награду в окошке лекарственных растений
    public void CureEventShow()
    {
		// Adds 10 each of group ids 21 through 27 and saves the inventory. If no Inventory is
		// found, nothing happens and the event stays open.
		Inventory inventory = FindObjectOfType<Inventory>();
		
		if (inventory != null)
		{
			inventory.AddGroup(21, 10);
			inventory.AddGroup(22, 10);
			inventory.AddGroup(23, 10);
			inventory.AddGroup(24, 10);
			inventory.AddGroup(25, 10);
			inventory.AddGroup(26, 10);
			inventory.AddGroup(27, 10);
			inventory.SaveInventory();

			PlayerPrefs.SetInt("isClosed_1", 1);
			PlayerPrefs.Save();

			cureEventLayer.SetActive(false);
			// Update sets cureEventLayer from this flag every frame, so clearing it keeps the
			// layer hidden.
			GC.isDailyCureEventCompleted = false;
		}
    }

	//-----------------------------------------------
	// Обновляем основной GUI интерфейс
    public void UpdateText(string section, string value)
    {
        // Unknown section names are ignored.
        switch (section)
        {
            case "BITS":
                labels[0].text.GetComponent<Text>().text = value;
                labels[0].outline.GetComponent<Text>().text = value;
				break;

			case "RUBY":
				labels[1].text.GetComponent<Text>().text = value;
				labels[1].outline.GetComponent<Text>().text = value;
				break;
			
            default:
                break;
        }
    }

	// Показать/сокрыть меню трансформации
    public void zoomMenuPressed()
    {
        GC.SAC.playButtonSound();
		
        // Both zoom buttons are toggled together, based on zoomInButton's current state.
        if (zoomInButton.activeSelf)
        {
            zoomInButton.SetActive(false);
            zoomOutButton.SetActive(false);
        }
        else
        {
            zoomInButton.SetActive(true);
            zoomOutButton.SetActive(true);
        }
    }

	// Обработка нажатия кнопки статистики
	public void statsButtonPressed()
	{
		GC.SAC.playButtonSound();
		// Opens child 1 of whichever Canvas FindObjectOfType returns.
		FindObjectOfType<Canvas>().gameObject.transform.GetChild(1).gameObject.SetActive(true);
	}

	// Нажатие кнопки вызова игрового меню
    public void pauseButtonPressed()
	{
        GC.SAC.playButtonSound();
        gameMenuLayer.SetActive(true);
    }
	
	// Нажатие кнопки награды за просмотр видео
	public void rewardButtonClick()
	{
		GC.adC.showVideo(true);
	}
	
	// Обработчик нажатия кнопки вызова карты
	public void mapButtonPressed()
	{
		mapLayer.SetActive(true);
	}

    void Update()
	{

        // Ограничиваем положение камеры
        Camera.main.fieldOfView = Mathf.Clamp(Camera.main.fieldOfView, minimumFOV, maximumFOV);
        if (secondCamera.activeSelf)
        {
            secondCamera.GetComponent<Camera>().fieldOfView = Camera.main.fieldOfView;
        }


        if (GC != null)
        {
			// Если материалы для ежедневного подарка загружени- показываем таймер
            if (!dailyRewardLayer.activeSelf && GC.isDailyRewardShowed)
            {
				dailyRewardLayer.SetActive(true);
            }
            // Если время подарка еще не наступило - прячем таймер и ассет
            else if (dailyRewardLayer.activeSelf && !GC.isDailyRewardShowed)
			{
                dailyRewardLayer.SetActive(false);
			}
            cureEventLayer.SetActive(GC.isDailyCureEventCompleted);
        }
	}
}
