/*
 * Runs the level opening before play. StartCG either starts the game at once or runs the PlayCG
 * coroutine. For prop-match levels, PlayCG plays a timed camera show and starts the game itself;
 * otherwise it plays the cutscene on startCamera and then calls gameStart. gameStart moves
 * startCamera under the follow camera and sets tweenCamera, so Update glides it into place. When
 * the glide ends, Update hands over to the main camera, enables skills, shows the game UI and
 * destroys startCamera.
 */
using UnityEngine;
using System.Collections;

public class StartCGCtrl : MonoBehaviour
{
    public bool isPlayCG = true;			//是否播放过场动画
    public AnimationClip CGAnim;			//总的动画Clip
    public Animation sceneAni;
    public Animation anim;			//总的动画

    public Camera startCamera;				//过场动画摄影机
    public Animator palyerAnimator;			//动画状态机

    Camera mainCamera;

    bool tweenCamera = false;				//摄像机运动
    float upTime;							//已运动的时间
    void Start()
    {

    }

    //开始播放过场动画
    public void StartCG()
    {

        if (!isPlayCG)
            gameStart();
        else
            StartCoroutine("PlayCG");
    }

    //开始播放主动画协程
    IEnumerator PlayCG()
    {
        // When there is no player and the level is BossWar, or there is no level manager, the
        // coroutine ends without starting the game.
        if (PlayerControl.Instance != null || (LevelModelManager.Instance != null && LevelModelManager.Instance.type != LevelType.BossWar))
        {
            if (LevelModelManager.Instance != null && LevelModelManager.Instance.type == LevelType.BuffPropMatch)
            {
                // The cutscene camera is destroyed here and gameStart is never called, so Update's
                // glide does not run on this path.
                Destroy(startCamera.gameObject);
                sceneAni.gameObject.SetActive(false);
                float actionTime = 0;
                if (CameraFollow.Instance != null)
                {
                    // The waits below use 0.2, 0.4 and 0.5 of the returned show time, 1.1 times it
                    // in all. For example, a 5 s show gives waits of 1, 2 and 2.5 s. Without
                    // CameraFollow, actionTime stays 0 and every wait ends at once.
                    actionTime = CameraFollow.Instance.PlayPropMatchShow();
                }
                //等待摄像机运动
                yield return new WaitForSeconds(actionTime * 0.2f);
                //等待摄像机运动到位开始npc的开始动画
                CharacterManager.Instance.PlayNPCSelectAni();
                //NPC开始动作的时间
                yield return new WaitForSeconds(actionTime * 0.4f);
                //展示ui
                UI_ModelLevelGamePanel.Show();
                //剩下的时间
                yield return new WaitForSeconds(actionTime * 0.5f);

                if (CameraFollow.Instance != null)
                    CameraFollow.Instance.StopPropMatchShow();
                SkillManager.Instance.canUseSkill = true;
                GameControl.instance.StartGame();
                CharacterManager.Instance.characterStartRun();
                GameControl.instance.ShowGameUI();
            }
            else
            {
                mainCamera = Camera.mainCamera;
                // The main camera stays off through the cutscene and the glide, and Update turns
                // it back on when the glide ends.
                mainCamera.enabled = false;

                if (PlayerControl.Instance.shipsContrl != null)
                    PlayerControl.Instance.shipsContrl.hideShadow();
                palyerAnimator = PlayerControl.Instance.characterModelCtrl.modelTrans.GetComponent<Animator>();
                // The wait below lasts the length of the CG clip on anim, while the scene
                // animation and the player's OpenningShow state play alongside it.
                anim.Play(CGAnim.name);
                sceneAni.Play();
                palyerAnimator.Play("OpenningShow");


                //等待总动画的时间
                yield return new WaitForSeconds(anim[CGAnim.name].length);
                if (PlayerControl.Instance.shipsContrl != null)
                    PlayerControl.Instance.shipsContrl.showShadow();
                //开始游戏
                gameStart();
            }
        }
    }

    void gameStart()
    {

        GameControl.instance.StartGame();
        if (PlayerControl.Instance != null || (LevelModelManager.Instance != null && LevelModelManager.Instance.type != LevelType.BossWar))
        {

            startCamera.transform.parent = CameraFollow.Instance.transform;

            // mainCamera is still null only when the cutscene was skipped. In that case the main
            // camera is switched on at once, and the player animator gets the IsRunning trigger
            // here.
            if (mainCamera == null)
            {
                mainCamera = Camera.mainCamera;
                mainCamera.enabled = true;
                startCamera.camera.enabled = false;

                //获取动画状态机
                palyerAnimator = PlayerControl.Instance.characterModelCtrl.modelTrans.GetComponent<Animator>();
                //跑图状态机
                palyerAnimator.SetTrigger("IsRunning");
            }
            startCamera.backgroundColor = mainCamera.backgroundColor;
        }
        Debug.LogWarning(startCamera.transform.position);

        // Set even when the player check above fails.
        tweenCamera = true;
    }

    void Update()
    {
        if (tweenCamera)
        {
            upTime += Time.deltaTime;
            // Each frame moves the camera by a deltaTime fraction of the remaining distance, about
            // 1.7% at 60 fps, so it eases in rather than moving at a constant speed.
            startCamera.transform.localPosition = Vector3.Lerp(startCamera.transform.localPosition, Vector3.zero, Time.deltaTime);
            startCamera.transform.localRotation = Quaternion.Lerp(startCamera.transform.localRotation, Quaternion.identity, Time.deltaTime);
            // The glide ends once the camera is within about 0.32 units (a squared distance of
            // 0.1) or after 1 s, whichever comes first.
            if (startCamera.transform.localPosition.sqrMagnitude < 0.1f || upTime > 1)
            {
                tweenCamera = false;
                mainCamera.enabled = true;
                SkillManager.Instance.canUseSkill = true;
                GameControl.instance.ShowGameUI();
                // tweenCamera is already false, so Update no longer touches the destroyed camera.
                Destroy(startCamera.gameObject);
            }
        }
    }
}
