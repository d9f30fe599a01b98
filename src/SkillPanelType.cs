/// <summary>
/// 技能面板的页：基础、物理、魔法、宠物
/// </summary>
public enum SkillPanelType
{
    basis,
    phyical,
    magic,
    pet,
}
