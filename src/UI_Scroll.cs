using UnityEngine;
#if UNITY_EDITOR
    using UnityEditor;
#endif

public class UI_Scroll : MonoBehaviour
{
    public Transform rootForBounds;
    public Vector2 scale_ = new Vector2(0f, 1f);
	
	// 摄像头
	public Camera cam_1;
	
	private Bounds mBounds;
	private Vector2 verticalMomentum = Vector2.zero;
	private float verticalScroll;
	
	private bool isEnableRoll = true;
	private bool hasDrag_;
	
	[HideInInspector]
	private bool isEnableUpdate_ = true;
	
	private bool outOfTime_;
	
	public bool EnableRoll
	{
		get
		{
			return isEnableRoll;
		}
		
		set
		{
			isEnableRoll = value;
		}
	}
	public bool IsEnableUpdate
	{
		get{return this.isEnableUpdate_;}
		set
		{
			isEnableUpdate_ = value;
			if(!value)
			{
				SpringPosition springP = cam_1.GetComponent<SpringPosition>();
				if(springP != null)
					springP.enabled = false;
			}
		}
	}

   	#region Right Handed Drag
    //---
	int dragFingerIndex = -1;
	Vector2 lastPos_ = Vector2.zero;
	Vector2 firstPosition_ = Vector2.zero;
	
    void OnEnable()
    {
		FingerGestures.OnFingerDown += this.FingerGestures_OnFingerDragBegin;                             
		FingerGestures.OnFingerMove += this.FingerGestures_OnFingerDragMove;
		FingerGestures.OnFingerUp += this.FingerGestures_OnFingerDragEnd;
		FingerGestures.OnFingerSwipe += this.FingerGestures_OnFingerSwipe;
    }

    void OnDisable()
    {
		FingerGestures.OnFingerDown -= this.FingerGestures_OnFingerDragBegin;                             
		FingerGestures.OnFingerMove -= this.FingerGestures_OnFingerDragMove;
		FingerGestures.OnFingerUp -= this.FingerGestures_OnFingerDragEnd;
		FingerGestures.OnFingerSwipe -= this.FingerGestures_OnFingerSwipe;
    }

    Vector3 CalculateConstrainOffset()
    {
        if (rootForBounds == null || rootForBounds.childCount == 0)
            return Vector3.zero;
		
		Vector3 minArea = new Vector3(cam_1.rect.xMin*Screen.width,cam_1.rect.yMin*Screen.height,0);
		Vector3 maxArea = new Vector3(cam_1.rect.xMax*Screen.width,cam_1.rect.yMax*Screen.height,0);
		
		minArea = cam_1.ScreenToWorldPoint(minArea);
		maxArea = cam_1.ScreenToWorldPoint(maxArea);
		
        Vector2 minV = new Vector3(this.mBounds.min.x, this.mBounds.min.y);
        Vector2 maxV = new Vector3(this.mBounds.max.x, this.mBounds.max.y);

        return NGUIMath.ConstrainRect(minV, maxV, minArea, maxArea);
    }

	//---
    public bool ConstrainToBounds(bool immediate)
    {
        if (this.cam_1.transform != null && rootForBounds != null)
        {
            Vector3 constraintOffset = this.CalculateConstrainOffset();

            if (constraintOffset.magnitude > UIUtil.constraintOffsetSize_)
            {
                if (immediate)
                {
                    this.cam_1.transform.position -= constraintOffset;
                }
                else
                {
					SpringPosition temp = SpringPosition.Begin(this.cam_1.gameObject, this.cam_1.transform.position - constraintOffset, 13f);
					temp.ignoreTimeScale = true;
					temp.worldSpace = true;
                }

                return true;
            }
        }

        return false;
    }

    public void Drag(Vector2 delta)
    {
		Vector2 offset = Vector2.Scale(delta, -scale_);
		this.cam_1.transform.localPosition += (Vector3)offset;
    }
	
    void FingerGestures_OnFingerDragBegin(int fingerIndex, Vector2 fingerPos)
    {
        if (!isEnableRoll)
			return;
		
		dragFingerIndex = fingerIndex;
		
		mBounds = NGUIMath.CalculateAbsoluteWidgetBounds(this.rootForBounds);
		firstPosition_ = fingerPos;
		lastPos_ = fingerPos;

        SpringPosition springP = cam_1.GetComponent<SpringPosition>();
        if (springP != null)
            springP.enabled = false;
		
		outOfTime_ = false;
    }
	
    void FingerGestures_OnFingerDragMove(int fingerIndex, Vector2 fingerPos)
    {
        if (!this.isEnableRoll)
			return;
		
		if(fingerIndex == dragFingerIndex)
		{
			Vector2 delta = fingerPos - lastPos_;
			this.Drag(delta);
			this.lastPos_ = fingerPos;
			this.hasDrag_ = true;
		}

		SpringPosition springP = cam_1.GetComponent<SpringPosition>();
		if (springP != null)
		    springP.enabled = false;
    }

    void FingerGestures_OnFingerDragEnd(int fingerIndex, Vector2 fingerPos, float timeHold)
    {
		if (!this.isEnableRoll)
			return;
		
		if(fingerIndex == dragFingerIndex)
		{
			dragFingerIndex = -1;
			if(timeHold>UIUtil.momentumMaxTime)
			{
				verticalMomentum = Vector2.zero;
				outOfTime_ = true;
			}
			this.hasDrag_ = false;
			
			ConstrainToBounds(false);

			if(Mathf.Abs((fingerPos-firstPosition_).y)>10)
			{
				UIManager.Instance.PlayOneShot(UIManager.Instance.audioReferenceList_.hua_dong);
			}
		}
    }
	
	float velocity_;
	
    void FingerGestures_OnFingerSwipe(int fingerIndex, Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity)
    {
		velocity_ = velocity;
		if(!this.isEnableRoll)
			return;
		if(velocity < UIUtil.threshholdSpeed_)
			return;
		
		if(outOfTime_)
			return;
		
		float rate = velocity/UIUtil.maxSwipeSpeed_;
		rate = Mathf.Clamp(rate,0,1);

		float dis = rate * Screen.height;
		Vector2 vec2 = Vector2.zero;
		
		if(direction == FingerGestures.SwipeDirection.Up)
		{
			vec2 = new Vector2(0,-dis);
		}
		else if(direction == FingerGestures.SwipeDirection.Down)
		{
			vec2 = new Vector2(0,dis);
		}



		verticalMomentum = Vector2.Lerp(verticalMomentum, verticalMomentum + vec2 * 0.79999995f, 0.67f);
    }
	#endregion
	
	void OnGUI()
	{
	}
	
	#region Right Handed Update
	
	void Update()
	{
		if(!isEnableUpdate_)
			return;
		
		float new_deltaTime = Time.deltaTime;
		if(hasDrag_)
		{
			verticalScroll = 0f;
			//加快速度，按住不动时，瞬间停止
			SpringPosition springP = cam_1.GetComponent<SpringPosition>();
			if (springP != null)
			    springP.enabled = false;
		}
		else
		{
			verticalMomentum += scale_*(verticalScroll*20);
        	verticalScroll = NGUIMath.SpringLerp(verticalScroll, 0f, 20, new_deltaTime);
			if(verticalMomentum.magnitude>0.01f)
			{
				        //move the object
		        this.cam_1.transform.localPosition += (Vector3)NGUIMath.SpringDampen(ref verticalMomentum, UIUtil.rollStrength_, new_deltaTime);
		
				//If finished, constrain to bounds
				if(!ConstrainToBounds(false))
				{
					SpringPosition springP = cam_1.GetComponent<SpringPosition>();
					if(springP != null)
					    springP.enabled = false;
				}
			}
			else
			{
				verticalScroll = 0.0f;
			}
		}
	}
	#endregion
}
