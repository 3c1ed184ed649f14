/*
 * Debug options exposed through one shared instance. A property holds the animal type to spawn,
 * and parameterless methods spawn it in the current cage, show the admin button, load the platform
 * scene, open the load-error popup, write a test error log or flip the achievement check mode.
 * Nested attributes carry range, step, sort and display-name metadata.
 */
using System;
using System.ComponentModel;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SROptions
{
    private static readonly SROptions _current = new SROptions();

    public static SROptions Current => _current;

    [Category("spawn")]
    private AnimalType _spawnAnimal;

    /// <summary>
    /// Backed by _spawnAnimal, which spawnAnimal reads at call time.
    /// </summary>
    public AnimalType selectAnimalType
    {
        get { return _spawnAnimal; }
        set { _spawnAnimal = value; }
    }

    public void spawnAnimal()
    {
        CageManager.instance.SpawnAnimalWithCageIndex(CageManager.instance.currentCageIndex, _spawnAnimal, AnimalInviteType.normal);
    }

    public void OpenAdmin()
    {
        AdminCommand.instance.SetAdminBtn(true);
    }

    private void OnValueChanged(string n, object newValue)
    {
        // Forwards the changed member name to PropertyChanged subscribers.
        OnPropertyChanged(n);
    }
    
    #region Helper Attribute Classes

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NumberRangeAttribute : Attribute
    {
        public readonly double Max;
        public readonly double Min;

        public NumberRangeAttribute(double min, double max)
        {
            Min = min;
            Max = max;
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IncrementAttribute : Attribute
    {
        public readonly double Increment;

        public IncrementAttribute(double increment)
        {
            Increment = increment;
        }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class SortAttribute : Attribute
    {
        public readonly int SortPriority;
        public SortAttribute(int priority)
        {
            SortPriority = priority;
        }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class DisplayNameAttribute : Attribute
    {
        public readonly string Name;
        public DisplayNameAttribute(string name)
        {
            Name = name;
        }
    }

    #endregion

    #region property changed event

    public event SROptionsPropertyChanged PropertyChanged;

    public void OnPropertyChanged(string propertyName)
    {
        // The event is raised only when at least one handler is attached, so a call with no
        // subscribers does nothing.
        if (PropertyChanged != null)
        {
            PropertyChanged(this, propertyName);
        }
    }

    #endregion
	
	public void OpenPlatformScene()
	{
        SceneManager.LoadScene("platform");
	}

    public void OpenRestartPopup()
    {
        SaveLoadManager.OpenLoadErrorPopup();
    }

    public void TestErrorLog()
    {
        Debug.LogErrorFormat("Test Error Log at {0}",DateTime.Now);
    }

    public void ToggleAchievementCheck()
    {
        // Each call inverts the current checkMode flag.
        AchievementManager.instance.checkMode = !AchievementManager.instance.checkMode;
    }
}
