using System;
using System.Collections.Generic;
using DivinaMProtocol;

/// <summary>
/// Every module made, in order; the boot makes and initializes all, login starts them, each game
/// server reply is synced to all, and a new server day is passed to all.
/// </summary>
public static class ModuleManager
{
    private static readonly List<IModule> modules = new List<IModule>();
    private static DateTime lastDay;

    public static void Register(IModule module)
    {
        modules.Add(module);
    }

    /// <summary>
    /// Makes every ModuleBase subclass of this assembly, then initializes them all.
    /// </summary>
    public static void InitializeAll()
    {
        foreach (Type type in typeof(ModuleManager).Assembly.GetTypes())
        {
            Type baseType = type.BaseType;
            if (!type.IsAbstract && baseType != null && baseType.IsGenericType && baseType.GetGenericTypeDefinition() == typeof(ModuleBase<>))
            {
                baseType.GetProperty("Instance").GetValue(null, null);
            }
        }
        ForEach(m => m.Initialize());
    }

    public static void StartupAll()
    {
        ForEach(m => m.Startup());
    }

    public static void SyncAll(GameServerRes res)
    {
        ForEach(m => m.UpdateSyncData(res));
        if (!ServerTime.Ready)
        {
            return;
        }
        DateTime day = ServerTime.Date.Date;
        if (lastDay != default(DateTime) && day != lastDay)
        {
            ForEach(m => { m.PassDay(); m.ResetDaily(); });
        }
        lastDay = day;
    }

    private static void ForEach(Action<IModule> action)
    {
        for (int i = 0; i < modules.Count; i++)
        {
            action(modules[i]);
        }
    }
}
