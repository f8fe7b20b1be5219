// テストの土台: プレイヤーのシーンで起動し、プレイヤーのコマンドで操作し、標準出力を読む
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
    /// <summary>
    /// One folder per process id, so separate runs never share a save, while every test within one
    /// run does.
    /// </summary>
    static readonly string DataDir = Path.Combine(Path.GetTempPath(), "skk-tests-" + Environment.ProcessId);
    /// <summary>
    /// Captured once, before any test redirects Console, so Dispose can put the real stream back.
    /// </summary>
    static readonly TextWriter Console0 = Console.Out;
    readonly StringWriter _Out = new StringWriter();

    static Play()
    {
        // Define.SAVE_FILE は最初に一度だけ決まるので、実行全体でひとつのフォルダ
        Environment.SetEnvironmentVariable("SKK_DATA", DataDir);
        // Keeps the culture fixed for the whole run, so HUD text like "15.00" and float.Parse in
        // tests both use a dot.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
    }

    protected Play()
    {
        // xUnit creates a new instance for each test, so each test starts with no save file unless
        // its Boot writes one.
        if (File.Exists(Define.SAVE_FILE))
        {
            File.Delete(Define.SAVE_FILE);
        }
        // Console.Out is shared by the whole process, which is why the assembly attribute turns
        // off parallel tests.
        Console.SetOut(_Out);
    }

    public void Dispose()
    {
        Console.SetOut(Console0);
    }

    /// <summary>シーンを起動する。edit があればチュートリアルを終えたセーブを先に書く</summary>
    protected static void Boot(string scene, Action<SaveManager> edit = null)
    {
        // With edit, the title scene boots only to reach SaveManager.Instance; the tutorial is
        // marked done, edit runs, and the save is written before the real scene boots and reads
        // it. Without edit, the scene sees whatever save is on disk.
        if (edit != null)
        {
            Host.Boot("title");
            SaveManager save = SaveManager.Instance;
            save.Config.TutorialNo = Define.TUTORIAL_LAST_NO;
            edit(save);
            save.Save();
        }
        Host.Boot(scene);
        Host.Step();
    }

    /// <summary>プレイヤーのコマンドを順に実行する</summary>
    protected static void Run(params string[] commands)
    {
        foreach (string c in commands)
        {
            Commands.Execute(c);
        }
    }

    /// <summary>ここまでに出力されたもの (消して返す)</summary>
    protected string Output()
    {
        string s = _Out.ToString();
        // Clearing the buffer makes each call return only what was written since the previous
        // call.
        _Out.GetStringBuilder().Clear();
        return s;
    }

    protected static GameObject Find(string path) => Commands.FindPath(path);

    protected static string Text(string path) => Find(path).GetComponent<Text>().text;

    protected static bool Shown(string path) => Find(path).activeInHierarchy;

    protected static bool On(string path) => Find(path).GetComponent<Button>().interactable;

    protected static GameManager Game => GameManager.Instance;

    protected static ParameterManager Param => ParameterManager.Instance;

    /// <summary>発射してボールが力尽き、結果ポップアップが出るまで</summary>
    protected static void PlayOut()
    {
        Run("click Canvas/Shot/ButtonShot");
        Assert.True(Until(() => Shown("Canvas/ResultPopup")));
    }

    /// <summary>数え上げの終わった結果ポップアップをタップで閉じて結果画面へ</summary>
    protected static void OpenResult() => Assert.True(Until(() => { Run("tap"); return Shown("Canvas/Result"); }));

    /// <summary>条件が満たされるまでフレームを進める (最大 sec 秒)</summary>
    protected static bool Until(Func<bool> done, float sec = 60f)
    {
        // Each step counts as 1/30 s, so the default 60 s gives 1800 steps. done is checked once
        // more after the loop, so a condition met on the last step still counts.
        for (int i = 0; i < sec * 30; i++)
        {
            if (done())
            {
                return true;
            }
            Host.Step();
        }
        return done();
    }
}
