using System.Collections.Generic;

/// <summary>
/// Keeps the services in progress by name, so only one service of a name exists at a time.
/// </summary>
public class ATVServiceManager
{
    private static ATVServiceManager instance = new ATVServiceManager();
    private Dictionary<string, ATVIService> services = new Dictionary<string, ATVIService>();

    public static ATVServiceManager Instance { get { return instance; } }

    /// <summary>
    /// Creates a service named _name and keeps it; returns null while a service of that name is kept.
    /// </summary>
    public T Create<T>(string _name) where T : class, ATVIService, new()
    {
        if (services.ContainsKey(_name))
        {
            return null;
        }

        T service = new T();
        service.Name = _name;
        services.Add(_name, service);
        return service;
    }

    /// <summary>
    /// Drops the service kept under _name, so the name can be created again.
    /// </summary>
    public void Destory(string _name)
    {
        services.Remove(_name);
    }
}
