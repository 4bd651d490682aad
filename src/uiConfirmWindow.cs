/*
 * Confirmation dialog whose result depends on instigator_name. Only "settings window" is handled:
 * Confirm clears save data, reactivates the instigator, restarts GetInternetTime on a
 * timeController if one exists, and destroys the dialog. Cancel only reactivates the instigator
 * and destroys the dialog. Any other name makes both buttons do nothing.
 */
using UnityEngine;

public class uiConfirmWindow : MonoBehaviour 
{
	// Ссылки на игровой контроллер
	private gameController gameController;
	
	// Переменная указывает какой компонент вызвал окно
	public GameObject instigator;
	public string instigator_name;
	
	void Start () 
	{
		gameController = FindObjectOfType<gameController>();
	}

    // Действие при подтверждении
    public void Confirm()
    {
        switch (instigator_name)
        {
            case "settings window":
				gameController.ClearSaveData();
                instigator.SetActive(true);
				if (FindObjectOfType<timeController>() != null)
				{
					FindObjectOfType<timeController>().StartCoroutine("GetInternetTime");
				}
                Destroy(gameObject);
				break;

            default:
                break;
        }
    }

	// Действие при отмене
    public void Cancel()
    {
        switch (instigator_name)
        {
            case "settings window":
                instigator.SetActive(true);
                Destroy(gameObject);
				break;

            default:
                break;
        }
    }
}
