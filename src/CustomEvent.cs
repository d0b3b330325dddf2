using System.Collections.Generic;

/// <summary>
/// An analytics event: its name and parameters (AdHelper.logEventAction).
/// </summary>
public class CustomEvent
{
    public string name;
    public Dictionary<string, object> parameters;

    public CustomEvent(string name, Dictionary<string, object> parameters)
    {
        this.name = name;
        this.parameters = parameters;
    }
}
