/*
 * Slider built on its BoxCollider. The collider's size along z (Vertical) or x (Horizontal), minus
 * the thumb's collider length, is the track, and sliderValue in 0..1 places the thumb along it.
 * Start lays out the background pieces, then prepares the thumb, then applies initialValue. That
 * order matters because initThumb shrinks the track before the first UpdateSlider. Dragging the
 * thumb through CDrag, or pressing or dragging the slider itself, turns the pointer position into
 * a value. Each value change moves the thumb and raises OnSliderChanged.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class CSlider : MonoBehaviour
{
	/// <summary>
	/// 演示方向类型
	/// </summary>
	public enum Direction
	{
		Horizontal,
		Vertical
	}
	public delegate void SliderChanged(float currentValue);
	/// <summary>
	/// 滑动条改变事件
	/// </summary>
	public event SliderChanged OnSliderChanged;
	public event SliderChanged OnSliderOver;
	public event SliderChanged OnSliderStart;

	/// <summary>
	/// 滑动条方向
	/// </summary>
	public Direction direction = Direction.Vertical;
	/// <summary>
	/// 滑动条上的滑块
	/// </summary>
	public Transform thumb;
	/// <summary>
	/// 滑动条的背景
	/// </summary>
	public Transform bg;

	public float initialValue = 0;
	/// <summary>
	/// Starts at 1, so an initialValue of 1 passes through the setter without calling UpdateSlider.
	/// </summary>
	private float mValue  = 1.0f;
	/// <summary>
	/// Usable track size. It begins as the collider size and loses the thumb's length in initThumb.
	/// </summary>
	private Vector3 mScale  = Vector3.one;
	private BoxCollider mCol ;
	private Transform  mTrans;

	public float sliderValue
	{
		get
		{
			return mValue;
		}
		set
		{
			// Clamped to 0..1. An unchanged value neither moves the thumb nor raises
			// OnSliderChanged.
			float val = Mathf.Clamp01(value);
			if (mValue != val)
			{
				mValue = val;
				UpdateSlider();
			}
		}
	}

	void Awake ()
	{
		Scheduler.Call(
			new Scheduler.SafeCallFunc(
				delegate()
				{
					mTrans = transform;
					mCol = collider as BoxCollider;
					if (mCol != null)
					{
						mScale = mCol.size;
					}
					else
					{
						Debug.LogWarning("CSlider expected to find a box collider to work with", this);
					}
				}
			)
		);
	}

	void Start ()
	{
		Scheduler.Call(
			new Scheduler.SafeCallFunc(
				delegate()
				{
					initBg();
					initThumb();
					sliderValue = initialValue;
				}
			)
		);
	}

	void initBg()
	{
		//参考tip,控件内部移动的(0,0,0)点偏离了（box collider）pivot点
		//偏移量
		//black art ahead, watch out!
		if (bg != null && mCol != null)
		{
			//参考上一代码版本用tip+(thumb size)/2
			Vector3 np = new Vector3(-bg.localPosition.x + mCol.center.x, -bg.localPosition.y + mCol.center.y, -bg.localPosition.z + mCol.center.z);
			// np is the collider centre offset by bg's local position. bgTop and bgBottom go one
			// full collider length before and after it along the slider axis, and bgMiddle is
			// centred on it.
			foreach (Transform t in bg)
			{
				if (t.gameObject.name == "bgTop")
				{
					if (direction == Direction.Vertical)
					{
						t.localPosition = new Vector3(np.x, np.y, np.z - mCol.size.z );
					}
					else
					{
						t.localPosition = new Vector3(np.x - mCol.size.x, np.y, np.z);
					}
				}
				else if (t.gameObject.name == "bgMiddle")
				{
					t.localPosition = new Vector3(np.x, np.y, np.z);
					if (direction == Direction.Vertical)
					{
						// Stretch factor is collider world length over renderer world length. For
						// example, a collider 4 long and a renderer 2 long at scale 1 give scale
						// 2.
						t.localScale = new Vector3(t.localScale.x, t.localScale.y, mCol.bounds.size.z * t.localScale.z / t.renderer.bounds.size.z);
					}
					else
					{
						t.localScale = new Vector3(mCol.bounds.size.x / t.renderer.bounds.size.x * t.localScale.x, t.localScale.y, t.localScale.z);
					}
				}
				else if (t.gameObject.name == "bgBottom")
				{
					if (direction == Direction.Vertical)
					{
						t.localPosition = new Vector3(np.x, np.y, np.z + mCol.size.z);
					}
					else
					{
						t.localPosition = new Vector3(np.x + mCol.size.x, np.y, np.z);
					}
				}
			}
		}
	}

	void initThumb()
	{
		if (thumb == null)
		{
			return;
		}
		// A thumb without its own collider gets one enclosing its children's colliders. The child
		// colliders are then disabled. The size is divided by lossyScale because BoxCollider.size
		// is local.
		if (thumb.collider == null && mCol != null)
		{
			BoxCollider thumbCollider = thumb.gameObject.AddComponent<BoxCollider>();
			Bounds bd = new Bounds();
			
			foreach (Transform vc in thumb)
			{
				//临时只有一个子结点
				if (bd.extents == Vector3.zero)
				{
					bd = vc.collider.bounds;
					vc.collider.enabled = false;
				}
				else
				{
					bd.Encapsulate(vc.collider.bounds);
					vc.collider.enabled = false;
				}
			}
			//这里得这么做，因为size是相对于localSize的
			thumbCollider.size = new Vector3(bd.size.x / thumb.lossyScale.x, bd.size.y / thumb.lossyScale.y, bd.size.z / thumb.lossyScale.z);
		}
		// The track loses the thumb's length so the thumb's centre range keeps it inside the
		// collider. For example, collider 10 and thumb 2 leave a track of 8, with centres from -4
		// to 4.
		if (direction == Direction.Vertical)
		{
			mScale = new Vector3(mScale.x, mScale.y, mScale.z - (thumb.collider as BoxCollider).size.z ); 
		}
		else
		{
			mScale = new Vector3(mScale.x - (thumb.collider as BoxCollider).size.x, mScale.y, mScale.z);
		}
		// Drag start and end only report the current value; each drag step recomputes it from the
		// pointer.
		CDrag dg = thumb.gameObject.AddComponent<CDrag>();
		dg.DragHandler 	  += thumbDragHandler;
		dg.DragEndHandler += thumbDragEndHandler;
		dg.DragStartHandler += thumbDragStartHandler;
	}

	void thumbDragEndHandler(GameObject sender)
	{
		if (OnSliderOver != null)
		{
			OnSliderOver(sliderValue);
		}
	}
	
	void thumbDragStartHandler(GameObject sender)
	{
		if (OnSliderStart != null)
		{
			OnSliderStart(sliderValue);
		}
	}
	void thumbDragHandler(GameObject thumb, Vector2 delta)
	{
		UpdateDrag();
	}

	/// <summary>
	/// Pressing or dragging on the slider's own collider also jumps the value to the pointer.
	/// </summary>
	void OnPress (bool pressed)
	{
		if (pressed)
		{
			UpdateDrag();
		}
	}

	void OnDrag (Vector2 delta) { UpdateDrag(); }

	void UpdateDrag ()
	{
		if (mCol == null)
		{
			return;
		}
		// The pointer ray is cast onto a plane through the last hit collider, or this slider,
		// facing the slider's local up.
		Vector3 center = UICamera.lastHit.collider != null ? UICamera.lastHit.collider.transform.position : mTrans.position;
		Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);
		Plane plane = new Plane(mTrans.rotation * Vector3.up, center);
		float dist;
		if (!plane.Raycast(ray, out dist))
		{
			return;
		}
		// origin cancels out: relP equals half the track minus the collider centre. The value is
		// therefore (point - centre + half track) / track. For example, track 8, centre 0, point
		// at 2 gives 6/8 = 0.75. Points past either end are clamped by the setter.
		Vector3 origin = mTrans.localPosition + mCol.center - mScale / 2;
		Vector3 relP = mTrans.localPosition - origin;
		Vector3 mousePoint =  mTrans.InverseTransformPoint(ray.GetPoint(dist)) ;
		Vector3 zeroPos = mousePoint + relP;

		sliderValue = direction == Direction.Vertical ? zeroPos.z / mScale.z : zeroPos.x / mScale.x;
	}

	/// <summary>
	/// The thumb goes to value × track - half track along the axis. For example, 0.25 on a track of
	/// 8 gives -2, and values 0 and 1 give -4 and 4. The event is raised even when this is called
	/// directly.
	/// </summary>
	public void UpdateSlider()
	{
		Vector3 localScale  = mScale;

		if (direction == Direction.Vertical)
		{
			localScale.z *= mValue;
		}
		else
		{
			localScale.x *= mValue;
		}

		if (thumb != null)
		{
			Vector3 localPos = thumb.localPosition;
			if (direction == Direction.Vertical)
			{
				localPos.z = localScale.z - mScale.z / 2;
			}
			else
			{
				localPos.x = localScale.x - mScale.x / 2;
			}
			thumb.localPosition = localPos;
		}

		if (OnSliderChanged != null)
		{
			OnSliderChanged(mValue);
		}
	}
}
