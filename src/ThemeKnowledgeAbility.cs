/// <summary>
/// Knowledge of one theme: its level raises the views of videos on that theme.
/// </summary>
public class ThemeKnowledgeAbility : Ability
{
    public VideoTheme theme;
}
