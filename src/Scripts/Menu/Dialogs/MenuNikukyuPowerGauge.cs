/*
 * Draws a power value as a row of sprites, each holding up to OneUnitPower, and can blink an extra
 * IncreasePower on top of it. Setting Power or changing IsVisibleIncreasePower redraws at once
 * through SetGaugeValue. While the blink is on, Update switches about once a second between
 * drawing power plus the increase and power alone.
 */
using System;
using UnityEngine;

/// <summary>
/// メニュー　にくきゅう　パワーゲージ
/// </summary>
public class MenuNikukyuPowerGauge : MonoBehaviour
{
    private int power = 0;
    public int Power{
        get{
            return power;
        }
        set{
            power = value;
            // Clamped to MaxPower before storing, so Power never reads above it.
            if(power > MaxPower) power = MaxPower;
            SetGaugeValue(power);
        }
    }

    public String OnSpriteName = "";
    public String OffSpriteName = "";
    public int OneUnitPower = 0;
    public int MaxPower = 0;


    public UISprite[] Images;


    private int increasePower = 0;
    public int IncreasePower{
        get{
            return increasePower;
        }
        set{
            increasePower = value;
        }
    }

    private bool isVisibleIncreasePower = false;
    public bool IsVisibleIncreasePower{
        set{
            if(this.isVisibleIncreasePower != value){
                // Changing the flag restarts the blink at the base-only phase and redraws the
                // stored power, so switching it off leaves no increase on screen.
                this.increasePowerSequence = false;
                this.increasePowerSequenceProgressTime = 0;
                SetGaugeValue(this.power);
            }
            this.isVisibleIncreasePower = value;
        }
        get{
            return this.isVisibleIncreasePower;
        }
    }

    private bool increasePowerSequence = false;
    private float increasePowerSequenceProgressTime = 0;
    


    /// <summary>
    /// Resets every image to OffSpriteName, then fills whole units and at most one partial one.
    /// With OneUnitPower 3 and a value of 7, images 0 and 1 get the on name with suffix _3, image 2
    /// gets suffix _1, and the rest stay off. Expects OneUnitPower above zero.
    /// </summary>
    void SetGaugeValue(int power_value){
        if(power_value > MaxPower) power_value = MaxPower;

        foreach(UISprite image in Images){
            image.spriteName = OffSpriteName;
        }

        int no = power_value / OneUnitPower;
        int val = power_value % OneUnitPower;

        for(int i=0; i<no; i++){
            Images[i].spriteName = OnSpriteName + "_" + OneUnitPower;
        }

        if(val != 0){
            Images[no].spriteName = OnSpriteName + "_" + (val);
        }
    }


    void Update(){
        if(IsVisibleIncreasePower){
            this.increasePowerSequenceProgressTime += Time.deltaTime;
            // The phase flips once more than one second has built up, and the count restarts from
            // zero.
            if(this.increasePowerSequenceProgressTime > 1.0f){
                this.increasePowerSequence = this.increasePowerSequence == true ? false : true;
                this.increasePowerSequenceProgressTime = 0;
            }

            if(this.increasePowerSequence){
                SetGaugeValue(this.power + this.increasePower);
            }else{
                SetGaugeValue(this.power);
            }

        }
    }

}
