/// <summary>
/// Values run from 0 in declared order, and Unity serializes enums as integers, so append new
/// panels last.
/// </summary>
public enum PanelType
{
    MainPanel,              // 主界面
    GamePanel,              // 游戏界面
    SettingPanel,           // 设置界面
    ShopPanel,              // 商店界面
    FastSpeedPanel,         // 极速加分界面
    TaskPanel,              // 任务界面
    LuckPanel,              // 转盘界面
    TimePropPanel,          // 计时道具界面
    CurrencyPanel,          // 银币界面
    LevelUpPanel,           // 升级界面
    NewCarPanel,            // 新车获取界面
    UpSpeedPanel,           // 提速界面
    ResultPanel,            // 每一局的结果页面
    OfflineRewardPanel,     // 离线奖励界面
    LotteryPanel,           // 抽奖界面
    AirBagPanel,            // 气囊界面
    UpgradeCarPanel         // 车辆升级界面
}
