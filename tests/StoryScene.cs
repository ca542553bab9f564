/*
 * Builds minimal AVG and results scenes for the story tests. Each helper creates the controller
 * object and attaches its child UI component. It then sets the references with Scene.Wire and
 * Scene.Set. The root is activated last, so the components start only once every reference is in
 * place.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The AVG and FinalEstimate scenes' objects that AVG_System, GameOverPanel and
/// EstimateController look up.
/// </summary>
public static class StoryScene
{
    public static AVG_System Avg()
    {
        var avg = Scene.Object<AVG_System>("AVG");
        var person = Scene.UI("Person", avg.transform).AddComponent<PersonDialogg>();
        Scene.Wire(person);
        Scene.Set(avg, "PERSON", person);
        Scene.Wire(avg);
        avg.gameObject.SetActive(true);
        return avg;
    }

    public static GameOverPanel Results()
    {
        var controller = Scene.Object<EstimateController>("Estimate");
        var panel = Scene.UI("GameOverPanel", controller.transform).AddComponent<GameOverPanel>();
        Scene.Wire(panel);
        Scene.Get<Image>(panel, "NewRecordImage").gameObject.AddComponent<DG.Tweening.DOTweenAnimation>();
        Scene.Get<Image>(panel, "NewRecordImage").gameObject.SetActive(false);
        Scene.Set(controller, "OverPanel", panel);
        Scene.Wire(controller);
        controller.gameObject.SetActive(true);
        return panel;
    }
}
