using System.Collections.Generic;

/// <summary>
/// Keeps shared models by name, e.g. the offline show list under "show_cache".
/// </summary>
public class ATVModelManager
{
    private static ATVModelManager instance = new ATVModelManager();
    private Dictionary<string, ATVIModel> models = new Dictionary<string, ATVIModel>();

    public static ATVModelManager Instance { get { return instance; } }

    /// <summary>
    /// Keeps _model under _name, replacing any model kept there before.
    /// </summary>
    public void Cache(string _name, ATVIModel _model)
    {
        models[_name] = _model;
    }

    /// <summary>
    /// The model kept under _name, or null.
    /// </summary>
    public ATVIModel Find(string _name)
    {
        ATVIModel model;
        models.TryGetValue(_name, out model);
        return model;
    }
}
