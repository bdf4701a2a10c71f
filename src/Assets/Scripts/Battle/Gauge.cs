/*
 * Drives a horizontal bar: Value divided by MaxValue gives a target x-scale for the FG child, and
 * Update eases the bar toward that target each frame. SetupGauge sizes the Black frame and snaps
 * the bar to the current fill. Reaching full or empty calls virtual hooks that subclasses
 * override. With isOverflow set, a full bar wraps back to the start and keeps the remainder. When
 * AboutToDie is set, a low fill swaps the sprite and raises an animator flag on Black.
 */
using UnityEngine;

public class Gauge : MonoBehaviour {
    [HideInInspector]
    public int Value;
    public bool isOverflow;
    public bool AboutToDie = true;
    public Sprite ChangeSprite;

    [HideInInspector]
    public int MaxValue = 100;
    private Animator BlackAnim;
    protected Sprite OriginalSprite;
    protected Transform FGGauge;
    private float DestScaleX;
    private bool isScaling;
    private bool isGaugeFull;
    private bool isGaugeZero;
    
    /// <summary>
    /// Caching FG's sprite here lets DrawGauge and StartActionZero restore it after ChangeSprite
    /// has been shown.
    /// </summary>
    private void Awake() {
        FGGauge = transform.FindChild("FG");
        OriginalSprite = FGGauge.GetComponent<SpriteRenderer>().sprite;
    }
    public virtual void SetupGauge() {
        BlackAnim = transform.FindChild("Black").GetComponent<Animator>();
        Transform Black = transform.FindChild("Black");
        Vector3 scale = Black.localScale;
        Sprite s = Black.GetComponent<SpriteRenderer>().sprite;
        // Frame scale example: a 50x5 sprite rect gives rate 0.1 and diff 1 - 0.5 = 0.5, so at
        // gauge scale 1 the frame becomes 1.05 wide and 1.5 high.
        float rate = s.rect.height / s.rect.width;
        float diff = 1f - s.rect.height*0.1f;
        scale.y = 1f + diff / transform.localScale.y;
        scale.x = 1f + (diff / transform.localScale.x)*rate;
        Black.localScale = scale;
        // The bar jumps straight to the current fill with no easing, and DrawGauge then still
        // turns on scaling.
        DestScaleX = (float)Value / (float)MaxValue;
        scale = FGGauge.localScale;
        scale.x = DestScaleX;
        FGGauge.localScale = scale;
        DrawGauge();
    }
    public virtual void AddAmount(int amount) {
    	Value += amount;
    	DrawGauge();
    }
    
    protected virtual void Update() {
        if(!isScaling || !FGGauge) return;
        
        Vector3 scale = FGGauge.localScale;
        // Each frame moves the bar 10% of the remaining gap, so going from 0.5 toward 1 it reads
        // 0.55, then 0.595, and so on.
        scale.x += (DestScaleX-scale.x)*0.1f;
        
        if(scale.x >= 0.9999f){
        	// isGaugeFull latches, so StartActionFull fires only once per arrival at full. With
        	// isOverflow, the bar drops by one full length and Value loses MaxValue, so Value
        	// 12000 of 10000 leaves 2000 and a new target of 0.2.
        	if(!isGaugeFull) {
        		if(isOverflow) {
					scale.x--;
					Value -= MaxValue;
					DestScaleX = (float)Value/(float)MaxValue;
				}
	        	isGaugeFull = true; 
	        	StartActionFull();
	        }
	        else {
				// While the full latch is already set, the bar is pinned at 1 and Value is clamped
				// to MaxValue.
				scale.x = 1;
				Value = MaxValue;
			}
		}
        else {
        	isGaugeFull = false;
        }
        
        // Only non-overflow gauges check for empty, and that check also latches so StartActionZero
        // fires once per arrival.
        if(!isOverflow && scale.x <= 0.0001f) {
        	if(!isGaugeZero) {
        		isGaugeZero = true;
        		StartActionZero();
        	}
        }
        else {
        	isGaugeZero = false;
        }
        
        // Within 0.0001 of the target the bar snaps to it and Update stops working until DrawGauge
        // sets isScaling again.
        if(Mathf.Abs(scale.x-DestScaleX) < 0.0001f) {
			scale.x = DestScaleX;
			isScaling = false;
		}
		
        FGGauge.localScale = scale;
        Vector3 pos = FGGauge.localPosition;
    	// FG is shifted left by 0.01 per unit of missing fill, so a scale of 0.5 gives x = -0.005.
    	pos.x = -(1f-FGGauge.localScale.x)*0.01f;
    	FGGauge.localPosition = pos;
    	
    }
    
    public void DrawGauge() {
    	// Without an FG child nothing is drawn and scaling is not started.
    	if(!transform.FindChild("FG")) return;
    	
        DestScaleX = (float)Value / (float)MaxValue;
        // Non-overflow gauges cap the target at full, while overflow gauges may go past 1 so that
        // Update can wrap.
        if(!isOverflow && DestScaleX > 1) {
        	DestScaleX = 1;
    	}
        
        isScaling = true;
        if(!FGGauge) FGGauge = transform.FindChild("FG");
        // At or below 40% the ChangeSprite is shown, if one is set. At or below 20% the Black
        // animator's AboutToDie flag is set, and above 20% it is cleared, each only when the flag
        // actually changes.
        if(AboutToDie) {
	        if(ChangeSprite) {
		        if(DestScaleX <= 0.4f) {
		        	FGGauge.GetComponent<SpriteRenderer>().sprite = ChangeSprite;
		        }
		        else {
		        	FGGauge.GetComponent<SpriteRenderer>().sprite = OriginalSprite;
		        }
		    }
	        if(!BlackAnim) {
		        BlackAnim = transform.FindChild("Black").GetComponent<Animator>();
	        }
	        if(DestScaleX <= 0.2f && !BlackAnim.GetBool("AboutToDie")) {
	        	BlackAnim.SetBool ("AboutToDie", true);
	        }
	        else if(DestScaleX > 0.2f && BlackAnim.GetBool("AboutToDie")) {
	        	BlackAnim.SetBool ("AboutToDie", false);
	        }
	    }
        
    }
    
    /// <summary>
    /// Hook for subclasses, called once each time the bar reaches full.
    /// </summary>
    protected virtual void StartActionFull() {
        
    }
    /// <summary>
    /// Restores the normal sprite once the bar empties.
    /// </summary>
    protected virtual void StartActionZero() {
    	FGGauge.GetComponent<SpriteRenderer>().sprite = OriginalSprite;
    }

}
