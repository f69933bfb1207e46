// Host program (stands in for the engine's player): the level's animated pieces (scene 3), off the player's line.
//
//   void Scenes.LevelPieces(SelectorColoresBase selector)
//     Above the line (y 12): the machines `MachineOne` (x -15), `MachineThree` (x -4), `MachineFour`
//     (x 8) and `MachineFive` (x 22, its wave `OndaBlanca` is a Rectangulo), under `Maquinas`; the
//     decor `Estrellas` (RandomlyEnableOthers, x 40). Below it (y -12): `Luz` (SubirBajar, swaying),
//     `Ola` (LoopingWave), `Lente` (EscalarLerp). Two rows of 1x1 shapes `Forma`+i under `Formas`
//     (y 8 and -8; ShapeConColor, not solids; `Forma0` holds `Brillo`, a ShareParentAlpha; the section
//     container `Secciones` puts `Formas` at z -2.1) that come into view as the arrival grows the scale
//     reference from 0.01 (set here), and `ControladorAroundShape` with two `Rodeo` pieces that travel
//     round them; `Grietas` (RandomCrackController) at (40, -50): its cracks appear 20 to 50 above it.
//   GameObject Scenes.CrackPrefab()
//     The prefab `Prefabs/RandomCrack` (registered in play/Prefabs.cs).
using UnityEngine;

public static partial class Scenes
{
    public static void LevelPieces(SelectorColoresBase selector)
    {
        // The level is revealed from the centre as the arrival door grows this back to 0.2.
        selector.scale_reference = 0.01f;
        Material negro = Resources.Load("Materials/BlackSprite", typeof(Material)) as Material;

        Transform maquinas = Obj("Maquinas", null, new Vector3(0f, 12f, 0f)).transform;

        // The arm tip Brazo turns with the machine; Elemento slides from Punto3 to Punto2 as the tip
        // goes away from Referencia, outside the machine on the tip's opposite side.
        MachineOne uno = Obj("MachineOne", maquinas, new Vector3(-15f, 0f, 0f)).AddComponent<MachineOne>();
        uno.element2 = Drawn("Brazo", uno.transform);
        uno.element2.localPosition = new Vector3(3f, 0f, 0f);
        uno.ref_point2 = Obj("Punto2", uno.transform, new Vector3(0f, 2f, 0f)).transform;
        uno.ref_point3 = Obj("Punto3", uno.transform, new Vector3(0f, -2f, 0f)).transform;
        uno.element1 = Drawn("Elemento", uno.transform);
        uno.ref_point1 = Obj("Referencia", maquinas, new Vector3(-18f, 0f, 0f)).transform;

        MachineThree tres = Obj("MachineThree", maquinas, new Vector3(-4f, 0f, 0f)).AddComponent<MachineThree>();
        tres.element1 = Drawn("Elemento1", tres.transform);
        tres.element1.localPosition = new Vector3(3f, 0f, 0f);
        tres.element2 = Drawn("Elemento2", tres.transform);
        tres.element2.localPosition = new Vector3(-2f, 0f, 0f);
        tres.element11 = Drawn("Elemento11", tres.transform);
        tres.element22 = Drawn("Elemento22", tres.transform);
        tres.initial_point11 = Obj("Inicial11", tres.transform, new Vector3(1f, 2f, 0f)).transform;
        tres.final_point11 = Obj("Final11", tres.transform, new Vector3(3f, 2f, 0f)).transform;
        tres.initial_point22 = Obj("Inicial22", tres.transform, new Vector3(-1f, -2f, 0f)).transform;
        tres.final_point22 = Obj("Final22", tres.transform, new Vector3(-3f, -2f, 0f)).transform;
        tres.ref_point = Obj("Referencia3", maquinas, new Vector3(-7f, 0f, 0f)).transform;

        MachineFour cuatro = Obj("MachineFour", maquinas, new Vector3(8f, 0f, 0f)).AddComponent<MachineFour>();
        cuatro.ref_point1 = Obj("Extremo1", cuatro.transform, new Vector3(-3f, 0f, 0f)).transform;
        cuatro.ref_point2 = Obj("Extremo2", cuatro.transform, new Vector3(3f, 0f, 0f)).transform;
        cuatro.element1 = Drawn("Bola", cuatro.transform);
        cuatro.element2 = Drawn("Seguidor", cuatro.transform);
        cuatro.element2.localPosition = new Vector3(0f, -2f, 0f);

        // The marker Exterior goes round the four corners from the centre; the wave OndaBlanca (a
        // square of four points, hidden until then) grows and fades at each corner.
        MachineFive cinco = Obj("MachineFive", maquinas, new Vector3(22f, 0f, 0f)).AddComponent<MachineFive>();
        cinco.interior = Drawn("Interior", cinco.transform);
        cinco.exterior = Drawn("Exterior", cinco.transform);
        cinco.corazon = Drawn("Corazon", cinco.transform);
        cinco.points_exterior = new Transform[4];
        for (int i = 0; i < 4; i++)
            cinco.points_exterior[i] = Obj("Esquina" + i, cinco.transform, Quaternion.Euler(0f, 0f, -90f * i) * new Vector3(-3f, 3f, 0f)).transform;
        cinco.onda = Obj("OndaBlanca", cinco.transform).transform;
        for (int i = 0; i < 4; i++)
            Obj("Vertice" + i, cinco.onda, Quaternion.Euler(0f, 0f, 90f * i) * new Vector3(.5f, .5f, 0f));
        Rectangulo rectangulo = cinco.onda.gameObject.AddComponent<Rectangulo>();
        rectangulo._color = Color.white;
        rectangulo.material = negro;
        rectangulo.fade_value = 0f;

        RandomlyEnableOthers estrellas = Obj("Estrellas", null, new Vector3(40f, 14f, 0f)).AddComponent<RandomlyEnableOthers>();
        estrellas.enabled_function = true;
        for (int i = 0; i < 8; i++)
            Drawn("Estrella" + i, estrellas.transform).localPosition = new Vector3(2f * i, 0f, 0f);

        GameObject luz = Obj("Luz", null, new Vector3(30f, -12f, 0f));
        luz.AddComponent<SpriteRenderer>();
        luz.AddComponent<TrailRenderer>();
        SubirBajar subir = luz.AddComponent<SubirBajar>();
        subir.direccion = new Vector3(0f, 1f, 0f);
        subir.frecuencia_y = 2f;
        subir.amplitud_y = 1.5f;
        subir.activado = true;

        GameObject ola = Obj("Ola", null, new Vector3(0f, -14f, 0f));
        ola.AddComponent<MeshRenderer>();
        ola.AddComponent<LoopingWave>().velocidad_offset = .5f;
        Transform lente = Drawn("Lente", null);
        lente.position = new Vector3(-20f, -12f, 0f);
        lente.localScale = new Vector3(2f, 2f, 2f);
        lente.gameObject.AddComponent<EscalarLerp>();

        // Shapes seen from the arrival (the camera at the origin), not solids: off the line.
        Transform formas = Obj("Formas").transform;
        Obj("Secciones", formas).AddComponent<ContenedorSpritesSections>();
        for (int i = 0; i < 40; i++)
        {
            GameObject forma = Obj("Forma" + i, formas, new Vector3(-28.5f + 3f * (i % 20), i < 20 ? 8f : -8f, 0f));
            forma.AddComponent<SpriteRenderer>();
            forma.AddComponent<BoxCollider2D>();
            forma.AddComponent<ShapeConColor>();
        }
        Drawn("Brillo", formas.Find("Forma0")).gameObject.AddComponent<ShareParentAlpha>();
        Transform rodeos = Obj("ControladorAroundShape").AddComponent<ControladorAroundShape>().transform;
        for (int i = 0; i < 2; i++)
            Drawn("Rodeo" + i, rodeos).gameObject.AddComponent<MoveAroundShape>();

        Obj("Grietas", null, new Vector3(40f, -50f, 0f)).AddComponent<RandomCrackController>();
    }

    /// <summary>Prefab `Prefabs/RandomCrack`: its back (flashing), its flap `Puerta` (the top sprite,
    /// opening up) and its closing particles.</summary>
    public static GameObject CrackPrefab()
    {
        GameObject go = Obj("RandomCrack");
        RandomCrack grieta = go.AddComponent<RandomCrack>();
        grieta._render_back = Drawn("Back", go.transform).GetComponent<SpriteRenderer>();
        grieta.puerta = Drawn("Puerta", go.transform);
        grieta._render_top = grieta.puerta.GetComponent<SpriteRenderer>();
        grieta.color_final = Color.black;
        grieta.particulas_cerrar = new[] { Obj("Particulas", go.transform).AddComponent<ParticleSystem>() };
        return go;
    }
}
