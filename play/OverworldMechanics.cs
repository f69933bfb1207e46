// Host program (stands in for the engine's player): scene 2's switch (x 40..50) and dark zone (x 55..80).
using UnityEngine;

public static partial class Scenes
{
    /// <summary>x 40..80 of scene 2. The switch `Interruptor` (id 0) sits on the line y 0 at x 45 (a
    /// 3x1 trigger, end circles 0.75 to each side); it moves `Estante0` (45, 2) two units up, and
    /// `Estante1` (79.5, 4) two units down onto the line y 2, the spot where `SavePos2` stops at
    /// its bound: once that block is pushed there, a flip is undone. The dark zone `ZonaNegativa`
    /// covers x 55..80, y 1..5 (the line y 0 passes under it, outside): the cyan block `BloqueCian`
    /// (60..64, y 1) is an edge to jump up from y 0 into the zone, where it can be pushed; the
    /// kept MoveOnNega block `SavePos2` (63.5, 2) lies on the line y 2, between `ParedNega` (59.5,
    /// y 1.5..4.5) and `ParedFinal` (80.5, y -1.5..5.5), which closes the lines at the end.</summary>
    static void OverworldMechanics(Transform blocks)
    {
        MoveWithTrigger libre = Block("Estante0", blocks, new Vector3(45f, 2f, 0f), Vector2.one).AddComponent<MoveWithTrigger>();
        libre.traslation = new Vector3(0f, 2f, 0f);
        MoveWithTrigger final = Block("Estante1", blocks, new Vector3(79.5f, 4f, 0f), Vector2.one).AddComponent<MoveWithTrigger>();
        final.traslation = new Vector3(0f, -2f, 0f);

        Interruptor interruptor = PieceSwitch("Interruptor", null, 0, libre, final);
        interruptor.transform.position = new Vector3(45f, 0f, 0f);
        interruptor.GetComponent<BoxCollider2D>().size = new Vector2(3f, 1f);

        GameObject zona = Obj("ZonaNegativa", null, new Vector3(67.5f, 3f, 0f));
        BoxCollider2D area = zona.AddComponent<BoxCollider2D>();
        area.size = new Vector2(25f, 4f);
        area.isTrigger = true;
        zona.AddComponent<BloqueNegativo>();

        GameObject cian = Obj("BloqueCian", blocks, new Vector3(62f, 1f, 0f));
        cian.layer = 8;
        cian.transform.localScale = new Vector3(4f, 1f, 1f);
        cian.AddComponent<SpriteRenderer>();
        cian.AddComponent<BoxCollider2D>();
        cian.AddComponent<ShapeConColor>();
        cian.AddComponent<PuntoDeControl>();
        Drawn("renderer", cian.transform);

        GameObject nega = Block("SavePos2", blocks, new Vector3(63.5f, 2f, 0f), Vector2.one);
        nega.GetComponent<SolidoColor>().save_last_position = true;
        nega.AddComponent<MoveOnNega>();
        Block("ParedNega", blocks, new Vector3(59.5f, 3f, 0f), new Vector2(1f, 3f));
        Block("ParedFinal", blocks, new Vector3(80.5f, 2f, 0f), new Vector2(1f, 7f));
    }
}
