/*
 * Ties a settings menu to the game's settings and audio. On enable it loads the move and rotate
 * speeds, and a moment later the option selections and volumes, into the widgets. Every LateUpdate
 * it writes the slider values back to AudioManager and GameSettings. It also hides the speed
 * sliders for teleport movement and snap rotation and shows a warning when a speed is above 3.5.
 * It picks a Rift or Vive info panel from the headset's tracking system name. Option-list choices
 * go to VR_Player and into the save data.
 */
using UnityEngine;
using VRUiKits.Utils;
using Valve.VR;

public class SettingsManager : MonoBehaviour
{
    [SerializeField]
    private OptionsManager movement;
    [SerializeField]
    private SliderProgressBar moveSpeed;
    [SerializeField]
    private GameObject moveSpeedWarning;

    [SerializeField]
    private OptionsManager rotation;
    [SerializeField]
    private SliderProgressBar rotateSpeed;
    [SerializeField]
    private GameObject rotateSpeedWarning;


    [SerializeField]
    private SliderProgressBar masterVol;
    [SerializeField]
    private SliderProgressBar ambVol;
    [SerializeField]
    private SliderProgressBar musicVol;
    [SerializeField]
    private SliderProgressBar sfxVol;

    [SerializeField]
    private GameObject rift;
    [SerializeField]
    private GameObject vive;

    private void OnEnable()
    {
        moveSpeed.Value = GameSettings.instance.GetMoveSpeed();
        rotateSpeed.Value = GameSettings.instance.GetRotateSpeed();

        // Setup runs 0.1 seconds later. Invoke finds it by name, so renaming Setup would stop it
        // running.
        Invoke("Setup", 0.1f);

        if (movement.gameObject.activeSelf)
        {
            // Removing the handler before adding it keeps repeated enables from subscribing twice.
            // Only lists that are active at enable time get subscribed.
            movement.OnOptionSelected -= SetMovement;
            movement.OnOptionSelected += SetMovement;
        }
        if (rotation.gameObject.activeSelf)
        {
            rotation.OnOptionSelected -= SetRotation;
            rotation.OnOptionSelected += SetRotation;
        }
    }

    private void OnDestroy()
    {
        // Unsubscribing a handler that was never added has no effect, so this is harmless for
        // lists that were inactive.
        movement.OnOptionSelected -= SetMovement;
        rotation.OnOptionSelected -= SetRotation;
    }

    void Setup()
    {
        if (movement && GameSettings.instance.saveData != null)
        {
            // The option index is the enum's integer value, so the list order must match
            // Artificial, Teleport.
            movement.SetOption((int)GameSettings.instance.saveData.moveType);
        }

        if (rotation && GameSettings.instance.saveData != null)
        {
            rotation.SetOption((int)GameSettings.instance.saveData.rotType);
        }
      
        if (masterVol != null)
        {
            masterVol.Value = AudioManager.instance.GetVolume(MixerGroup.Master);
        }
        if (musicVol != null)
        {
            musicVol.Value = AudioManager.instance.GetVolume(MixerGroup.Music);
        }
        if (ambVol != null)
        {
            ambVol.Value = AudioManager.instance.GetVolume(MixerGroup.Ambience);
        }
        if (sfxVol != null)
        {
            sfxVol.Value = AudioManager.instance.GetVolume(MixerGroup.SFX);
        }

        // The panel choice runs only when a rift object is assigned.
        if (rift)
        {
            SetUpInfo();
        }

       
    }

    void SetUpInfo()
    {
        string hmdName = SteamVR.instance.hmd_TrackingSystemName;

        // A case-sensitive prefix test: any tracking system name not starting with lowercase
        // "oculus" shows the Vive panel.
        if(hmdName.StartsWith("oculus"))
        {
            rift.SetActive(true);
            vive.SetActive(false);
        }
        else
        {
            rift.SetActive(false);
            vive.SetActive(true);
        }

    }

    void LateUpdate()
    {
        // These writes happen every frame. Volume set any other way, including through the
        // Set*Volume methods, is replaced by the slider value by the end of that frame.
        AudioManager.instance.SetVolume(MixerGroup.Master, masterVol.Value);
        AudioManager.instance.SetVolume(MixerGroup.Music, musicVol.Value);
        AudioManager.instance.SetVolume(MixerGroup.SFX, sfxVol.Value);
        AudioManager.instance.SetVolume(MixerGroup.Ambience, ambVol.Value);

        GameSettings.instance.SetMoveSpeed(moveSpeed.Value);
        GameSettings.instance.SetRotateSpeed(rotateSpeed.Value);

        // Slider visibility follows VR_Player's live movement type, not the saved one.
        if (VR_Player.instance.movementType == MovementType.Teleport && moveSpeed.gameObject.activeSelf)
        {
            moveSpeed.gameObject.SetActive(false);
        }
        if (VR_Player.instance.movementType != MovementType.Teleport && !moveSpeed.gameObject.activeSelf)
        {
            moveSpeed.gameObject.SetActive(true);
        }
        //Warning appears if speed is too high
        if (moveSpeed.gameObject.activeSelf && moveSpeed.Value > 3.5f)
        {
            moveSpeedWarning.SetActive(true);
        }
        else if(moveSpeedWarning.activeSelf)
        {
            moveSpeedWarning.SetActive(false);
        }

        if(VR_Player.instance.rotationType == RotationType.Snap && rotateSpeed.gameObject.activeSelf)
        {
            rotateSpeed.gameObject.SetActive(false);
        }
        if(VR_Player.instance.rotationType != RotationType.Snap && !rotateSpeed.gameObject.activeSelf)
        {
            rotateSpeed.gameObject.SetActive(true);
        }
        // This follows the same rule as movement. A value of exactly 3.5 shows no warning, 3.51
        // does, and a hidden slider always clears its warning.
        if (rotateSpeed.gameObject.activeSelf && rotateSpeed.Value > 3.5f)
        {
            rotateSpeedWarning.SetActive(true);
        }
        else if (rotateSpeedWarning.activeSelf)
        {
            rotateSpeedWarning.SetActive(false);
        }
    }

    /// <summary>
    /// Option-list handler: the option index is cast straight to MovementType.
    /// </summary>
    public void SetMovement(int newType)
    {
        if (VR_Player.instance)
        {
            VR_Player.instance.SetMovement((MovementType)newType);
        }
        if(GameSettings.instance)
        {
            // Writing into saveData makes the choice part of the next save as well as the live
            // player.
            GameSettings.instance.saveData.moveType = (MovementType)newType;
        }
    }

    public void SetRotation(int newType)
    {
        if(VR_Player.instance)
        {
            VR_Player.instance.SetRotation((RotationType)newType);
        }
        if(GameSettings.instance)
        {
            GameSettings.instance.saveData.rotType = (RotationType)newType;
        }
    }



    public void SetMasterVolume(float vol)
    {
        AudioManager.instance.SetVolume(MixerGroup.Master, vol);
    }

    public void SetAmbienceVolume(float vol)
    {
        AudioManager.instance.SetVolume(MixerGroup.Ambience, vol);
    }

    public void SetSFXVolume(float vol)
    {
        AudioManager.instance.SetVolume(MixerGroup.SFX, vol);
    }

    public void SetMusicVolume(float vol)
    {
        AudioManager.instance.SetVolume(MixerGroup.Music, vol);
    }
}
