/*
 * Drives the startup scene: Start caps the frame rate at 60, registers a fixed set of clips with
 * SoundMgr, then starts two coroutines side by side. One plays the intro clip and enables scene
 * activation once the clip's length has passed; the other initializes the database and resources,
 * then asks SceneMgr for the title scene.
 */
using System.Collections;
using UnityEngine;

public class DataLoad : MonoBehaviour
{
	Coroutine m_routine;
	protected virtual IEnumerator CI_SoundPlay()
	{
		yield return new WaitForSeconds(0.01f);

		AudioClip ci_clip = UnitySingleTon<SoundMgr>.Instance.GetClip(SoundType.ralvilor_CI);
		UnitySingleTon<SoundMgr>.Instance.PlayOneShot(SoundType.ralvilor_CI);
		// Activation is deferred by the clip's length through a LeanTween delayed call, so the
		// coroutine itself ends right after starting the sound.
		LeanTween.delayedCall(ci_clip.length, () =>
		{
			UnitySingleTon<SceneMgr>.Instance.SetAllowSceneActivation(true);
		});
	}

	protected virtual IEnumerator ResourcesLoad()
	{
		yield return new WaitForSeconds(0.01f);

		SingleTon<DBMgr>.Instance.Initialize();
		SingleTon<DBMgr>.Instance.LoadDataBase();

		UnitySingleTon<ResourcesMgr>.Instance.Initialize();

		UnitySingleTon<SceneMgr>.Instance.Go(SceneType.Title, false);
	}

	private void Start()
	{
		Application.targetFrameRate = 60;
		// The ralvilor_CI clip has to be in this set because CI_SoundPlay reads its length.
		AudioClip[] clips = new AudioClip[]
		{
			Resources.Load<AudioClip>("Sound/Weapon/Stand_Atk"),
			 Resources.Load<AudioClip>("Sound/BG/BG_0"),
			 Resources.Load<AudioClip>("Sound/UI/Button_Touch"),
			 Resources.Load<AudioClip>("Sound/UI/Common_Toong"),
			 Resources.Load<AudioClip>("Sound/point_die"),
			 Resources.Load<AudioClip>("Sound/skill01"),
			 Resources.Load<AudioClip>("Sound/CI/ralvilor_CI")
		 };

		UnitySingleTon<SoundMgr>.Instance.Initialize(clips);
		m_routine = StartCoroutine(CI_SoundPlay());
		StartCoroutine(ResourcesLoad());
	}
}
