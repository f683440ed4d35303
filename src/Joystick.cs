using UnityEngine;

/// <summary>
/// Virtual on-screen stick. It reads the touches inside its zone and maps the finger's offset to
/// -1..1 on each axis. Every frame it writes both axes to the Controller channels xChannel and
/// yChannel.
/// </summary>
public class Joystick : MonoBehaviour
{
//////////////////////////////////////////////////////////////
// Variables

    public bool normalize;
    // Should the Vector2 position be normalized?

    public Vector2 position;
    // [Output] The joystick output represented as Vector2.

    private Vector2 positionLeft;
    // for multi joystick.

    private Vector2 positionRaw;
    // position before the dead zone and normalize.

    private Vector2 fingerDownPos;
    private float fingerDownTime;

    public Vector2 deadZone = Vector2.zero;
    // Control when position is output.
	
    public bool fixedStickPosition = true;
    // false -> switch where stick is, depending on the touch event.
    // true  -> stick always stays in the initial position.
	
    public bool centerAtTouch = true;
    // true  -> the coordinate system always centered at the finger's start position
    // false -> using the fixed stick's position.
	
    public int stickMoveX = 150;
    // elements move value on joystick activity
	
    public int stickMoveY = 150;
    // elements move value on joystick activity

    public Rect touchzoneRelPos = new Rect( .25f,1,.5f,1);
    // Positional and size data relative to the screen.
    private Rect touchzoneInset = new Rect(-100,-100,200,200);
    // Used internally to translate touchzone relative position into pixels
    public int touchzoneMaxMoveX = 200;
    // Maximum allow movement distance of fingers on X axis.
    public int touchzoneMaxMoveY = 200;
    // Maximum allow movement distance of fingers on Y axis.


    public bool centerX = true;
    // Center position on X axis
    public bool centerY = true;
    // Center position on Y axis
    public float gravityX = 1.0f;
    // Gravity scale on X axis
    public float gravityY = 1.0f;
    // Gravity scale on Y axis
    public float timeX = 2.0f;
    // Gravity TImeScale on X axis
    public float timeY = 2.0f;
    // Gravity TImeScale on Y axis

    private int lastFingerId = -1;
    // Keep track of the last finger to be near the stick
    private float firstDeltaTime = 0.5f;
	
    private GUITexture gui;
    // control elements
    private Rect  guiInset;
    // control element not pixel
    private Vector2 guiCenter;
    // control element center point
    private Boundary guiBoundary = new Boundary();
    // for control joystick move

    private Vector3 tmpv3;
    private Rect tmprect;
    private Color tmpclr;

    public int xChannel = 1;
    // x channle
    public int yChannel = 2;
    // y channel

    private Controller ctl;

    private Vector2 touchPos2;
    private Vector2 touchPos1;
    private float time1x;
    private float time1y;

    /// <summary>
    /// Init object, find controlle, channel.
    /// </summary>
    public void  Start()
    {
        GameObject obj = GameObject.Find("Controller");
        ctl = obj.GetComponent<Controller>();
        gui = (GUITexture) GetComponent(typeof(GUITexture));
        guiInset = gui.pixelInset;

        tmprect = guiInset;
        tmprect.x = guiCenter.x + guiInset.x;
        tmprect.y = guiCenter.y + guiInset.y;
        gui.pixelInset = tmprect;

        // The transform's viewport position is turned into pixels, for example 0.25 on a 1024-wide
        // screen gives 256. The transform is then zeroed, so the GUITexture is placed only by
        // pixelInset from here on.
        guiCenter.x  = transform.position.x * Screen.width;
        guiCenter.y  = transform.position.y * Screen.height;
        transform.position = transform.position * 0.0f;

        // The touch zone in pixels is centred on touchzoneRelPos. For example, the default
        // (.25,1,.5,1) on 1024x768 gives width 512 and height 768 at x 0, y 384, which covers the
        // top of the left half.
        touchzoneInset.width = touchzoneRelPos.width * Screen.width;
        touchzoneInset.height = touchzoneRelPos.height * Screen.height;
        touchzoneInset.x = touchzoneRelPos.x * Screen.width - touchzoneInset.width / 2;
        touchzoneInset.y = touchzoneRelPos.y * Screen.height - touchzoneInset.height / 2;

        if (!centerY)
        {
            // An axis that does not centre starts at the bottom of its travel.
            position.y = -1;
        }

	    // On Windows, Y always starts at 0, whatever centerY says.
	    if(SystemInfo.operatingSystem.IndexOf("Windows") >= 0) 
	    {
	        position.y = 0.0f;
	    }
        positionRaw = position;
   }

    public void Disable()
    {
        gameObject.active = false;
    }


    /// <summary>
    /// Reset joystick position and controller axis.
    /// </summary>
    public void ResetJoystick()
    {
        // Release the finger control and set the joystick back to the default position
        position = positionRaw;
        if (centerX)
        {
            position.x = 0;
        }

        if (centerY)
        {
            position.y = 0;
        }

        tmprect = guiInset;
        tmprect.x = guiCenter.x + position.x * stickMoveX + guiInset.x;
        tmprect.y = guiCenter.y + position.y * stickMoveY + guiInset.y;
        gui.pixelInset = tmprect;

        // -1 means no finger is latched. IsFingerDown and Update both rely on this.
        lastFingerId = -1;

        // The reset position becomes the offset added to finger movement, so an axis that does not
        // centre carries on from where it was left.
        positionLeft = position;
        fingerDownPos = Vector2.zero;
    }

    public bool IsFingerDown()
    {
		return (lastFingerId != -1);
	}

    /// <summary>
    /// Latch touch key.
    /// </summary>
    /// <param name="fingerId"></param>
    public void LatchedFinger(int fingerId)
    {
        // Only the latched finger resets the stick. Any other finger id is ignored.
        if (lastFingerId == fingerId)
        {
            ResetJoystick();
        }
    }

    public void Update1()
    {

    }


    public void Update()
    {
    	// get touch count
        int count = Input.touchCount;

        // reset stick if latched finger out
        bool isLatchedFingerPressed = false;
        for (int i = 0; i < count; i++)
        {
            Touch aTouch = Input.GetTouch(i);
            if (aTouch.fingerId == lastFingerId)
            {
                isLatchedFingerPressed = true;
            }
        }

        // This also runs every frame while no finger is latched, so centring axes stay at 0 and
        // the GUI stays at rest.
        if (!isLatchedFingerPressed)
        {
            time1x = 0;
            time1y = 0;
            ResetJoystick();
        }

        touchPos2 = guiCenter;

        // Loop over every touch found
        for (int i = 0; i < count; i++)
        {
            Touch touch = Input.GetTouch(i);
            touchPos2   = touch.position;

            // Joystick should only be moved by a touch in the joystickZone
            if (touchzoneInset.Contains(touch.position))
            {
                // Any touch that starts inside the zone takes over the stick, even while another
                // finger is latched. touchPos1 becomes the origin of the offset.
                if (lastFingerId == -1 || lastFingerId != touch.fingerId )
                {
                    lastFingerId = touch.fingerId;

                    if (fixedStickPosition)
                    {
                        touchPos1.x = guiCenter.x;
                        touchPos1.y = guiCenter.y;
                    }
                    else
                    {
                        touchPos1.x = touch.position.x;
                        touchPos1.y = touch.position.y;
                    }

                    time1x = 0;
                    time1y = 0;

                }
            }

            if (lastFingerId == touch.fingerId)
            {
                // The finger is clamped to half the max move on each side, so the raw offset stays
                // within -1..1 before positionLeft is added. For example, with max 200, a finger
                // 150 px right is clamped to 100 and gives 1.0.
                touchPos2.x = Mathf.Clamp(touchPos2.x, touchPos1.x - touchzoneMaxMoveX/2, touchPos1.x + touchzoneMaxMoveX/2);
                touchPos2.y = Mathf.Clamp(touchPos2.y, touchPos1.y - touchzoneMaxMoveY/2, touchPos1.y + touchzoneMaxMoveY/2);

                position.x = (touchPos2.x  - touchPos1.x)/(touchzoneMaxMoveX*0.5f) + positionLeft.x;
                position.y = (touchPos2.y  - touchPos1.y)/(touchzoneMaxMoveY*0.5f) + positionLeft.y;

                // The timers ramp up to timeX/timeY. The origin drifts toward the finger at a rate
                // that grows with the ramp, so a held offset slowly decays toward zero. A time of
                // 0 or less turns the drift off.
                time1x += Time.deltaTime;
                if (time1x > timeX) time1x = timeX;
                time1y += Time.deltaTime;
                if (time1y > timeY) time1y = timeY;

                if (timeX > 0 )
                    touchPos1.x = touchPos1.x + (touchPos2.x - touchPos1.x) * Time.deltaTime * (time1x/timeX);
                if (timeY > 0 )
                    touchPos1.y = touchPos1.y + (touchPos2.y - touchPos1.y) * Time.deltaTime * (time1y/timeY);


                tmprect = gui.pixelInset;
                tmprect.x = guiCenter.x + position.x * stickMoveX + guiInset.x;
                tmprect.y = guiCenter.y + position.y * stickMoveY + guiInset.y;
                gui.pixelInset = tmprect;
            }
        }

	    // A final clamp is needed because positionLeft can push the sum past ±1.
	    if (position.x > 1)
	    {
	        position.x = 1;
	    }
	    if (position.x < -1)
	    {
	        position.x = -1;
	    }
	    if (position.y > 1)
	    {
	        position.y = 1;
	    }
	    if (position.y < -1)
	    {
	        position.y = -1;
	    }
        positionRaw = position;

        // Normalize
        float absoluteX = Mathf.Abs(position.x);
        float absoluteY = Mathf.Abs(position.y);

        // Dead zone and normalize act on the clamped value. For example, with deadZone 0.2, 0.6
        // becomes (0.6-0.2)/0.8 = 0.5. deadZone must stay below 1, or the division fails.
        if (absoluteX < deadZone.x)
        {
            //We are in the dead zone
            position.x = 0;
        }

        else if (normalize)
        {
           
                position.x = Mathf.Sign(position.x) * (absoluteX - deadZone.x) / (1 - deadZone.x);
        }

        if (absoluteY < deadZone.y)
        {
            position.y = 0;
        }

        else if (normalize)
        {
                position.y = Mathf.Sign(position.y) * (absoluteY - deadZone.y) / (1 - deadZone.y);
        }

        // Both axes are sent every frame, including when no finger is down.
        ctl.setAxis(xChannel, position.x);
        ctl.setAxis(yChannel, position.y);
    }
}
