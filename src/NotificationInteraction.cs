/*
 * Singleton UI helper for three labels: a hover label that follows the mouse, a bar label and a
 * slot info popup. SetText only stores the string, and Update applies it each frame, moving the
 * label to the cursor while it is non-null. Initialization runs in Start, so the Set methods need
 * Start to have run first.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NotificationInteraction : MonoBehaviour
{
	public RectTransform interactionGameObject;

	public RectTransform barInfo;

	public RectTransform slotInfo;

	private TextMeshProUGUI interactionText;

	private TextMeshProUGUI barInteractionText;

	private TextMeshProUGUI slotInteractionText;

	private ControllerSettings settings;

	private GamepadInteraction interaction;

	/// <summary>
	/// Assigned in Awake, so the last object to wake becomes the instance.
	/// </summary>
	public static NotificationInteraction instance;

	private string _setText;

	public string SetText
	{
		get
		{
			return _setText;
		}
		set
		{
			_setText = value;
		}
	}

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		Initialization();
	}

	private void Initialization()
	{
		settings = ControllerSettings.instance;
		interaction = GamepadInteraction.instance;
		interactionText = interactionGameObject.GetComponent<TextMeshProUGUI>();
		barInteractionText = barInfo.GetComponent<TextMeshProUGUI>();
		// Unlike the other two labels, the slot label sits on a child.
		slotInteractionText = slotInfo.GetComponentInChildren<TextMeshProUGUI>();
	}

	private void Update()
	{
		// The null branch assigns null to the text, which clears the label without moving it.
		if (_setText != null)
		{
			SetMousePosition();
			interactionText.text = _setText;
		}
		else
		{
			interactionText.text = _setText;
		}
	}

	private void SetMousePosition()
	{
		float x = Input.mousePosition.x;
		float y = Input.mousePosition.y;
		interactionGameObject.position = new Vector2(x, y);
	}

	public void SetBarText(Vector3 position, string text)
	{
		// Only x follows the given point; the bar keeps its own y and z.
		Vector3 position2 = barInfo.position;
		position2.x = position.x;
		barInfo.position = position2;
		barInteractionText.text = text;
	}

	public void SetInfoSlotText(Vector3 position, string text)
	{
		// Null hides the popup; any other string, including an empty one, moves and shows it.
		if (text != null)
		{
			slotInfo.position = position;
			slotInteractionText.text = text;
			slotInfo.gameObject.SetActive(value: true);
		}
		else
		{
			slotInfo.gameObject.SetActive(value: false);
		}
	}

	private void SetRectGamepadPosition()
	{
		if (!(interaction.currentTarget == null))
		{
			Vector3 position = interaction.currentTarget.transform.position + new Vector3(0f, 20f, 0f);
			RaycastHit hitInfo;
			int layerMask = 4096;
			if (Physics.Raycast(position, Vector3.down, out hitInfo, 100f, layerMask))
			{
				Vector3 point = hitInfo.point + new Vector3(0f, 0.5f, 0f);
				Vector3 screenPoint = Camera.main.WorldToScreenPoint(point);
				screenPoint.y = (float)Screen.height - screenPoint.y;
			}
		}
	}
}
