// Host program (stands in for the engine's player): the prefabs `Resources.Load` finds, registered by path.
using UnityEngine;

public static class Prefabs
{
    /// <summary>Registers the Resources prefabs the built scenes load (scene 0 loads none: only clips,
    /// which the engine gives as placeholders). Each template is built lazily, once.</summary>
    public static void Register()
    {
        // A wave (doors, the final level, the ending): grows and fades, then removes itself.
        Host.RegisterPrefab("Prefabs/Onda", () => Host.Prefab(() =>
        {
            GameObject go = Scenes.Obj("Onda");
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<OndaController>();
            return go;
        }));
        // A circular pulse (level nodes, the door's collectible indicator): hidden until it pulses.
        Host.RegisterPrefab("Prefabs/Detalles/OndaCircular", () => Host.Prefab(() =>
        {
            GameObject go = Scenes.Obj("OndaCircular");
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<OndaIndicador>();
            return go;
        }));
        // Controlador.Awake: the mechanics' detail particles, and the hint arrows (three SpriteRenderer children).
        Host.RegisterPrefab("Prefabs/Detalles/Particulas", () => Host.Prefab(() => Scenes.Obj("Particulas")));
        Host.RegisterPrefab("Prefabs/Personaje/ControlIndicadores", () => Host.Prefab(() =>
        {
            GameObject go = Scenes.Obj("ControlIndicadores");
            go.AddComponent<ControlIndicadores>();
            foreach (string child in new[] { "indicador_superior", "indicador_inferior", "indicador_action" })
                Scenes.Obj(child, go.transform).AddComponent<SpriteRenderer>();
            return go;
        }));
        // The player (Personaje.Awake): its jump trail and its fit probe; the blocks' grass (SolidoColor.Start).
        Host.RegisterPrefab("Prefabs/Personaje/DetalleSalto", () => Host.Prefab(() =>
        {
            GameObject go = Scenes.Obj("DetalleSalto");
            go.AddComponent<SpriteRenderer>();
            return go;
        }));
        Host.RegisterPrefab("Prefabs/CollisionController", () => Host.Prefab(() => Scenes.Obj("CollisionController").AddComponent<CollisionController>().gameObject));
        Host.RegisterPrefab("Prefabs/Grass", () => Host.Prefab(() =>
        {
            GameObject go = Scenes.Obj("Grass");
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<GrassController>();
            return go;
        }));
        // The level's cracks (RandomCrackController, play/LevelPieces.cs).
        Host.RegisterPrefab("Prefabs/RandomCrack", () => Host.Prefab(Scenes.CrackPrefab));
    }
}
