/*
 * Shows a sliding notice when a task-complete event arrives: the handler writes the task text into
 * the label and starts the slider intro. Tasks held in temps are shown one at a time, oldest
 * first, each when the animation reports a finished non-intro phase.
 */
using UnityEngine;
using System.Collections.Generic;

public class TaskNoticeUI : MonoBehaviour
{
    private const string Name = "TaskNoticeUI";
    public static TaskNoticeUI instance;

    public LTAnimation sliderAnima;
    public UILabel labMessage;

	public static void Show()
	{
		UIManager.instance.ShowPanel(Name, 3000);
	}

	void Awake()
    {
        instance = this;
		GameEventDispatcher.addListener("OnTaskCompleteEvent", new OnGameEvent(OnTaskCompleted));

        // This subscription lets onAnimaEvent take the next entry from temps as each animation
        // ends.
        sliderAnima.callback += onAnimaEvent;
    }



    void OnDestroy()
    {
        GameEventDispatcher.removeListener("OnTaskCompleteEvent", new OnGameEvent(OnTaskCompleted));
    }

    void ShowTask(MainTaskModel task)
    {
        // Braces are stripped before the completion suffix is added, e.g. "Collect {5} coins"
        // becomes "Collect 5 coins" plus the suffix.
        labMessage.text = task.taskDescript.Replace("{","").Replace("}","") + " 已完成";

        sliderAnima.startIntro(false);
    }


    public void onAnimaEvent(LTAnimation target, bool intro, bool finish)
    {
        if (!intro && finish)
        {
            if (temps.Count > 0)
            {
                MainTaskModel task = temps[0];

                ShowTask(task);

                temps.RemoveAt(0);
            }
        }
    }

    public List<MainTaskModel> temps = new List<MainTaskModel>();

    bool isShown = false;

    public string m_string = "";

    public void OnTaskCompleted(object sender,GameEvent evt)
    {
        OnTaskCompleteEvent e = (OnTaskCompleteEvent)evt;
        if (isShown)
        {
            temps.Add(e.task);
        }
        else
        {
            ShowTask(e.task);
        }
        
    }

}
