/*
 * Demo driver for the finger tutorial. Awake initialises FingerManager, builds a FingerTutorial
 * from a long run of primitives placed at inspector transforms, and plays it. Check runs on every
 * tutorial update, toggling visibility on a left click or touch and advancing to the next step on
 * a right click or touch.
 */
using DG.Tweening;
using OBTAVEL_Tutorials;
using UnityEngine;

public class Test : MonoBehaviour
{
    public Transform[] array;
    public Transform[] array2;
    public Transform[] array3;
    FingerTutorial finger;


    private void Awake()
    {
        // This is called before any primitive is constructed or played.
        FingerManager.Init();
        // The tutorial needs array to have at least two entries (it reads array[1]) and array2 at
        // least one, or building it throws. Following the DOTween convention, a loop count of -1
        // repeats a primitive without end.
        finger = new FingerTutorial(new TutorialPrimitiveBase[] {
           new Drag(array,2,PathType.Linear,PathMode.Full3D).SetLoops(-1)
            ,new Drag(array,2,PathType.Linear,PathMode.Full3D).SetLoops(-1,LoopType.Yoyo)
            ,new Drag(array,2,PathType.CatmullRom,PathMode.Full3D).SetLoops(3)
            ,new DragNDrop(array,2,PathType.Linear,PathMode.Full3D).SetLoops(-1)
            ,new DragNDrop(array,2,PathType.CatmullRom,PathMode.Full3D).SetLoops(-1)
            ,new Swipe(array2[0].position,array[array.Length-1].position).SetLoops(-1)
            ,new Tap(array[1].position).SetLoops(-1)
            ,new Tap(array[1].position,true).SetLoops(-1)
            ,new Swipe(array2[0].position,array[array.Length-1].position).SetLoops(-1)
            ,new Swipe(array2[0],Directions.Left).SetLoops(-1)
            ,new Swipe(array2[0],Directions.Right).SetLoops(-1)
            ,new Swipe(array2[0],Directions.Up).SetLoops(-1)
            ,new Swipe(array2[0],Directions.Down).SetLoops(-1)
            ,new Twist(array[0].position,RotationType.ClockWise).SetLoops(-1)
            ,new Shake(array[0]).SetLoops(-1).SetParent(array[0])
            ,new Twist(array[0].position,RotationType.CounterClockWise).SetLoops(-1)
            ,new Point(array[0].position,Directions.Right).SetLoops(-1)
            ,new Point(array[0].position,Directions.Left).SetLoops(-1)
            ,new Point(array[0].position,Directions.Up).SetLoops(-1)
            ,new Point(array[0].position,Directions.Down).SetLoops(-1)
            ,new Wipe(array[0]).SetLoops(5)
            ,new DoubleTap(array[0]).SetLoops(-1)
            }
            ).SetLoops(1000).OnUpdate(()=> {
                Check();
            });
        finger.Play();
    }

    void Check()
    {
        // GetMouseButtonDown fires only on the frame the button is pressed, but touchCount > 0
        // holds on every update while a finger is down.
        if (Input.GetMouseButtonDown(0) || Input.touchCount > 0)
        {
            if(finger.IsPlaying)
            {
                finger.Hide();
            }
            else
            {
                finger.Show();
            }
        }

        // A touch meets both conditions, so while a touch is held each update toggles visibility
        // and also advances a step.
        if (Input.GetMouseButtonDown(1) || Input.touchCount > 0)
        {
            finger.NextStep();
        }
    }
}
