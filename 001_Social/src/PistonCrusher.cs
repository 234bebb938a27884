/*
 * Drives slider-joint pistons through a timed cycle: after startDelay it alternates between IDLE
 * for idleTime and CRUSHING for crushTime. Each entry into IDLE negates every joint's motor speed,
 * so the pistons reverse direction. Entering CRUSHING changes no motors.
 */
using UnityEngine;

public class PistonCrusher : MonoBehaviour
{
    public float startDelay;

    public SliderJoint2D[] motors;

    public enum PistonCrusherState
    {
        DELAY,
        IDLE,
        CRUSHING
    }

    PistonCrusherState state;

    public float idleTime = 2f;
    public float crushTime = 2f;

    float stateTime;

    // Start is called before the first frame update
    void Start()
    {
        stateTime = 0f;
        state = PistonCrusherState.DELAY;
    }

    void Idle()
    {
        stateTime = 0f;
        state = PistonCrusherState.IDLE;
        ToggleEngines();
    }

    void ToggleEngines()
    {
        if (motors == null)
        {
            return;
        }
        
        foreach (var sliderJoint2D in motors)
        {
            var motor = sliderJoint2D.motor;
            // The joint motor is a struct, so a copy is edited and assigned back. For example,
            // speed 3 becomes -3, and the next entry into IDLE restores 3.
            motor.motorSpeed = -sliderJoint2D.motor.motorSpeed;
            sliderJoint2D.motor = motor;
        }
    }
    
    void Crush()
    {
        stateTime = 0f;
        state = PistonCrusherState.CRUSHING;
    }
    
    void FixedUpdate()
    {
        stateTime += Time.deltaTime;

        if (state == PistonCrusherState.DELAY)
        {
            if (stateTime > startDelay)
            {
                Idle();
            }
        }
        else if (state == PistonCrusherState.IDLE)
        {
            if (stateTime > idleTime)
            {
                Crush();
            }
        }
        else if (state == PistonCrusherState.CRUSHING)
        {
            if (stateTime > crushTime)
            {
                Idle();
            }
        }
    }
}
