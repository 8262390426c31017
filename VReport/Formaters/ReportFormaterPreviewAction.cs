/*
 * Names an action of the preview generator whose value is read and written only through events.
 * SetValue raises SetValueEvent with the given value, and GetValue raises GetValueEvent and
 * returns whatever the handlers leave in the args. The test delegate is only stored here for
 * callers.
 */
using System;


namespace VReport.Formaters
{
  // Représente une action du générateur
  public class ReportFormaterPreviewAction
  {
    public enum TypeAction
    {
      Integer,
    }

    #region Evenements

    public delegate void ValueEventHandler(ReportFormaterPreviewAction Source, ValueEventArgs Args);
    public class ValueEventArgs
    {
      #region Génération des accesseurs

      public object Value = 0;

      public ValueEventArgs(object Value)
      {
        this.Value = Value;
      }
      #endregion
    }

    public delegate bool TestEventHandler();

    public event ValueEventHandler SetValueEvent;
    public event ValueEventHandler GetValueEvent;
    #endregion

    public TypeAction Action = TypeAction.Integer;
    public string Name = "";

    public TestEventHandler TestMethod = null;

    public ReportFormaterPreviewAction(string Name, TypeAction Action, TestEventHandler TestAction)
    {
      this.Name = Name;
      this.Action = Action;
      TestMethod = TestAction;
    }

    public void SetValue(object Value)
    {
      // Does nothing when no handler is attached.
      if (SetValueEvent != null) SetValueEvent(this, new ValueEventArgs(Value));
    }

    public object GetValue()
    {
      // Starts from null, replacing the default 0, so the result is null when no handler sets
      // Value.
      ValueEventArgs Args = new ValueEventArgs(null);
      if (GetValueEvent != null) GetValueEvent(this, Args);

      return Args.Value;
    }
  }
}
