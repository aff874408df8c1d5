// Stand-in for the SteamVR plugin and the headset (namespace Valve.VR), written from the game's calls.
// No device is read: the host's part sets the stick state with SetAxis, reads the pulses sent to each
// controller and names the tracking system. A copy of an action shares its original's state, as the
// actions that SteamVR_Actions hands out do.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Valve.VR
{
    public enum SteamVR_Input_Sources { Any, LeftHand, RightHand, LeftFoot, RightFoot, Waist, Chest, Head, Gamepad, Camera, Keyboard }

    public interface ISteamVR_Action_In { }
    public interface ISteamVR_Action_Out { }

    public abstract class SteamVR_Action
    {
        public string fullPath { get; private set; }
        public static T Create<T>(string fullPath) where T : SteamVR_Action, new() => new T { fullPath = fullPath };
        public T GetCopy<T>() where T : SteamVR_Action => (T)MemberwiseClone();
    }

    public class SteamVR_Action_Boolean : SteamVR_Action, ISteamVR_Action_In { }
    public class SteamVR_Action_Pose : SteamVR_Action, ISteamVR_Action_In { }
    public class SteamVR_Action_Skeleton : SteamVR_Action, ISteamVR_Action_In { }
    public class SteamVR_Action_Single : SteamVR_Action, ISteamVR_Action_In { }
    public class SteamVR_Action_Vector3 : SteamVR_Action, ISteamVR_Action_In { }

    public class SteamVR_Action_Vector2 : SteamVR_Action, ISteamVR_Action_In
    {
        readonly Dictionary<SteamVR_Input_Sources, Vector2> sticks = new Dictionary<SteamVR_Input_Sources, Vector2>();
        public Vector2 GetAxis(SteamVR_Input_Sources inputSource) => sticks.TryGetValue(inputSource, out Vector2 v) ? v : Vector2.zero;
        public void SetAxis(SteamVR_Input_Sources inputSource, Vector2 axis) => sticks[inputSource] = axis;
    }

    public class SteamVR_Action_Vibration : SteamVR_Action, ISteamVR_Action_Out
    {
        /// <summary>The last pulse per controller: seconds from now, duration, frequency, amplitude.</summary>
        public readonly Dictionary<SteamVR_Input_Sources, (float, float, float, float)> pulses =
            new Dictionary<SteamVR_Input_Sources, (float, float, float, float)>();

        public void Execute(float secondsFromNow, float durationSeconds, float frequency, float amplitude, SteamVR_Input_Sources inputSource) =>
            pulses[inputSource] = (secondsFromNow, durationSeconds, frequency, amplitude);
    }

    public class SteamVR_ActionSet
    {
        public string fullPath { get; private set; }
        public SteamVR_Action[] allActions { get; internal set; }
        public static T Create<T>(string fullPath) where T : SteamVR_ActionSet, new() => new T { fullPath = fullPath };
        public T GetCopy<T>() where T : SteamVR_ActionSet => (T)MemberwiseClone();
    }

    public static class SteamVR_Input
    {
        public static SteamVR_ActionSet[] actionSets;
        public static SteamVR_Action[] actions;
        public static ISteamVR_Action_In[] actionsIn;
        public static ISteamVR_Action_Out[] actionsOut;
        public static SteamVR_Action_Vibration[] actionsVibration;
        public static SteamVR_Action_Pose[] actionsPose;
        public static SteamVR_Action_Boolean[] actionsBoolean;
        public static SteamVR_Action_Single[] actionsSingle;
        public static SteamVR_Action_Vector2[] actionsVector2;
        public static SteamVR_Action_Vector3[] actionsVector3;
        public static SteamVR_Action_Skeleton[] actionsSkeleton;
        public static ISteamVR_Action_In[] actionsNonPoseNonSkeletonIn;

        public static Dictionary<string, SteamVR_ActionSet> actionSetsByPath;
        public static Dictionary<string, SteamVR_Action> actionsByPath;

        public static void PreinitializeActionSetDictionaries() =>
            actionSetsByPath = actionSets.ToDictionary(set => set.fullPath.ToLowerInvariant());

        public static void PreinitializeActionDictionaries() =>
            actionsByPath = actions.ToDictionary(action => action.fullPath.ToLowerInvariant());

        /// <summary>Gives each action set the actions whose path lies under its own.</summary>
        public static void PreinitializeFinishActionSets()
        {
            foreach (SteamVR_ActionSet set in actionSets)
                set.allActions = actions.Where(a => a.fullPath.StartsWith(set.fullPath + "/")).ToArray();
        }
    }

    public class SteamVR
    {
        public static SteamVR instance { get; } = new SteamVR();
        public string hmd_TrackingSystemName = "";
    }

    public class SteamVR_LoadLevel : MonoBehaviour
    {
        public static void Begin(string levelName) => SceneManager.LoadScene(levelName);
    }
}

namespace Valve.VR.InteractionSystem
{
    public class Player : MonoBehaviour
    {
        public Hand[] hands;
    }

    public class Hand : MonoBehaviour
    {
        public GameObject currentAttachedObject { get; private set; }

        public void AttachObject(GameObject objectToAttach)
        {
            currentAttachedObject = objectToAttach;
            Interactable interactable = objectToAttach.GetComponent<Interactable>();
            if (interactable) interactable.attachedToHand = this;
        }

        public void DetachObject(GameObject objectToDetach)
        {
            if (currentAttachedObject != objectToDetach) return;
            Interactable interactable = objectToDetach.GetComponent<Interactable>();
            if (interactable) interactable.attachedToHand = null;
            currentAttachedObject = null;
        }
    }

    public class Interactable : MonoBehaviour
    {
        public Hand attachedToHand;
    }

    public class TeleportPoint : MonoBehaviour
    {
        public bool locked;
        public void SetLocked(bool locked) => this.locked = locked;
    }

    public class CircularDrive : MonoBehaviour { }

    public class LinearMapping : MonoBehaviour { }
}
