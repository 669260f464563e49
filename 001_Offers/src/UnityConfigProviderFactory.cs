/*
 * Chooses where configuration is read from and starts background config updates. CreateProvider
 * uses the downloaded folder when HasValidLocalConfig accepts one, and the bundled Resources
 * otherwise. A download started by UpdateConfig is picked up only by a later CreateProvider call.
 */
using GameLogic;
using UnityEngine;

public class UnityConfigProviderFactory
{
    
    public void UpdateConfig(MonoBehaviour contextBehaviour) 
    {
        GameConfigLoader loader = new GameConfigLoader(contextBehaviour);
        loader.Load();
    }

    public IIOService CreateProvider()
    {
        IIOService provider;

        string configFolder;
        bool hasValidConfig = GameConfigLoader.HasValidLocalConfig(out configFolder);
        if (hasValidConfig)
        {
           provider = new FileBasedConfigProfider(configFolder);
        }
        else
        {
            provider = new ResourcesConfigProfider();
        }

        return provider;
    }
}
