/*
 * Holds the program's shared state as public static fields: serial settings, CSV file names and
 * paths, per-pack measurement buffers, and many BMS parameter and alarm-limit values. It has no
 * methods or locks, so the serial receive handler, the CSV writer and the forms all read and write
 * one copy and see each other's changes directly. Fields without an initializer start at the
 * type's default of null, 0 or false. The arrays come in groups of 50, 30 and 16 entries, so each
 * group has its own index range.
 */
namespace CSP_Monitor2
{
    static class GloableValue
    {
        public static string yust = null;
        //日志文件名
        public static string DataFileName = null;

        /// <summary>
        /// SaveDataLineToCSV joins this base name with the date and a counter when it forms a
        /// rollover file, so it must be set before a data write can fail.
        /// </summary>
        public static string tempDataFileName = null;

        //用于记录日志文件还是一般的数据文件，为ture的时候是日志，其他为一般文件
        public static bool dataCheck = false;

        //COM口参数设定
        public static string commPortStr;

        /// <summary>
        /// commPortStr just above is copied into ComPortInfo.PortName when a ComPortInfo is
        /// constructed, so a later change reaches only objects made afterwards. ComPortInfo does
        /// not read commBaudRate; its PortBaudRate starts at 9600.
        /// </summary>
        public static int commBaudRate;

        public static bool commPortOpenOkFlag = false;
        /*BMS设置*/
        //通信地址设置
        public static byte commAddrNum = 0;
        //通信协议版本号设置
        public static byte commProtoVer = 0;

        public static byte commDeviceType = 0;

        public static string can_type;

        public static int can_acccode = 0;

        public static string can_accmask;

        public static string can_filter;

        public static string can_bootloader;

        public static string can_mode;

        public static double tPeri_1;

        public static double tPeri_2;

        public static double tPeri_3;

        public static double tPeri_4;

        public static double ofc;

        public static double add485;

        public static double scd_t;

        public static double ocd_t;
        public static double scd_d;

        public static double ocd_d;

        public static double ov_delay;
        public static double uv_delay;

        public static double ov_thresh;
        public static double uv_thresh;


        //用于保存下位机一个一组的电芯电压
        public static byte[] PackCellsNum = new byte[50];

        /// <summary>
        /// Indexed [pack, cell] with both indexes from 0 to 49; 50 or more throws
        /// IndexOutOfRangeException. The per-pack arrays below have 16 entries and accept only
        /// packs 0 to 15, so a pack index valid here can be out of range there.
        /// </summary>
        public static int[,] PackCellsVolt = new int[50, 50];

        //用于保存下位机一个一组的温度点数

        public static byte[] PackTempNum = new byte[50];
        //用于保存下位机一个一组所有温度点的类型和温度值

        public static int[,] PackCellsTemp = new int[50, 50];
        public static int[,] PackCellsTemp1 = new int[50, 50];

        //用于保存下位机一个一组的瞬时工作电流

        public static int[] PackTotalCurrent = new int[16];

        //用于保存下位机一个一组的瞬时总压值
        public static int[] PackTotalVolt = new int[16];

        //用于保存下位机一个一组的剩余容量
        public static int[] PackReaseQ = new int[16];

        //用于保存下位机一个一组的总容量
        public static int[] PackTotalQ = new int[16];

        //用于保存下位机一个一组的循环次数
        public static int[] PackCircleT = new int[16];


        //用于保存下位机一个一组的电芯过压和欠压告警
        public static byte[,] PackCellsVoltAlarm = new byte[30, 30];

        //用于保存下位机一个一组的电芯过温度和工作温度过低告警
        public static byte[,] PackCellsTempAlarm = new byte[30, 30];

        //用于保存下位机一个一组的总电流告警，0为正常，1为过流，2为保留
        public static int[] PackTotalCurrAlarm = new int[16];//16

        //用于保存下位机一个一组的总电压过高或过低
        public static int[] PackTotalVoltAlarm = new int[16];

        //用于监测下位机一个一组的运行状态
        public static int[] PackTotalRunFlags = new int[16];

        //用于监测下位机一个一组的电芯电压及温度点更新标志
        public static bool[] PackCellsFreshFlag = new bool[16];

        //用于监测下位机一个一组的状态更新标志
        public static bool[] PackStatsFreshFlag = new bool[16];

        //用于记录保存数据文件地址
        public static string savedDataFilePath = null;

        //单机or并机
        /// <summary>
        /// BMS_typeName is compared against exact strings such as "BWBM-601", "BWBM-614",
        /// "BWBM-62xx" and "BWP-JZBJ" in the port and CSV code. Any other value falls through to
        /// the default timing and to empty CSV headers.
        /// </summary>
        public static string BMS_typeName = null;
        public static int BMS_typeNameIndex = 0;

        public static int BMS_commVerIndex = 0;

        public static int BMS_selectIndex = 0;
        
        /***********************************************/
        //串口频控
        //用于串口是否已打开,默认关闭
        public static bool commStartOnFlag = false;//后台有个默认的 close

        //循环次数计数
        public static int setCircleTime = 0;

        //剩余容量计数
        public static int setReaseQ = 0;

        //总容量计数
        public static int setTotalQ = 0;
        
        public static bool batInforSetFlag = false;

        /***********************************************/
        //电流校准计数值
        public static int zeroAdjustCnt = 0;

        public static int zeroAdjustResult = 0;

        public static int zeroAdjustResult1 = 0;

        //电流校准标志
        public static bool zeroAdjustStartFlag = false;

        //读取参数标志
        public static bool readParamStartFlag = false;

        //写入参数标志
        public static bool writeParamStartFlag = false;

        //参数校准标志
        public static bool paramAdjustStartFlag = false;

        //参数校准计数
        public static int paramAdjustCnt = 0;

        public static int paramAdjustResult = 0;

        public static int paramAdjustResult1 = 0;

        //补偿电压值
        public static short paramAdjustV = 0;

        /**************数据校准参数缓存*****************/

        //BMS sn号
        public static string BMSSn = null;

        public static string BMStype = null;

        public static string PackSn = null;

        public static string Packtype = null;

        public static string Coretype = null;

        public static string CoreMaterial = null;

        public static int Typenum = 0;

        //电芯串数：0.14
        public static byte nbCell = 0;

        //原电芯串数
        public static byte nbCell1 = 0;

        //内部温感数：15
        public static byte nbThC = 0;

        public static byte nbThC1 = 0;

        //功率开关温感数：16
        public static byte nbThP = 0;

        /// <summary>
        /// nbCell, nbThC and nbThP are read each time CreateRecordDataCSV builds a record header,
        /// giving the number of cell-voltage, cell-temperature and MOS-temperature columns. As
        /// bytes, each is at most 255, and 0 leaves that group out.
        /// </summary>
        public static byte nbThP1 = 0;

        //累计温度数
        public static byte nbTtotal = 0;

        //功能打开情况
        public static byte func = 0;

        //第一次使用电压判断电阻
        public static double Rpoor = 0;

        //充满电电压判断电阻
        public static double Rfull = 0;

        //终止放电电压判断电阻
        public static double Rcheck = 0;

        //高功率工作电流门限
        public static double HplimtCur = 0;

        //2级温度外部告警判定
        public static double Hplimtvlg = 0;

        public static double PwrOff = 0;

        //最多32个
        public static byte rPoor = 0;
        public static byte rFull = 0;
        public static ushort Rsn = 0;

        public static uint sn = 0;
        /// <summary>
        /// The th* fields from here to thDsgDRls are sbyte, so each holds -128 to 127. An unchecked
        /// cast of a larger value wraps; for example, (sbyte)200 gives -56.
        /// </summary>
        public static sbyte thPwrHPrt = 0;
        public static sbyte thPwrHRls = 0;
        public static sbyte thPwrDPrt = 0;
        public static sbyte thPwrDRls = 0;
        public static sbyte thChgHPrt = 0;

        public static sbyte thChgHRls = 0;
        public static sbyte thDsgHPrt = 0;
        public static sbyte thDsgHRls = 0;
        public static sbyte thChgLPrt = 0;
        public static sbyte thChgLRls = 0;
        public static sbyte thDsgLPrt = 0;
        public static sbyte thDsgLRls = 0;
        public static sbyte thChgDPrt = 0;
        public static sbyte thChgDRls = 0;
        public static sbyte thDsgDPrt = 0;
        public static sbyte thDsgDRls = 0;
        /// <summary>
        /// The ushort fields below hold 0 to 65535 and the uint fields 0 to 4294967295, so a
        /// negative value cannot be stored in them without wrapping.
        /// </summary>
        public static ushort zroCrnt = 0;
        public static ushort crntScale = 0;
        public static double iValidL = 0;
        public static double iValidH = 0;
        public static ushort iChgAct = 0;
        public static ushort iDsgAct = 0;
        public static uint iChgThrld = 0;
        public static uint iDsgThrld = 0;
        public static uint Ocvt = 0;
        public static uint Stv = 0;
        public static ushort voltScale = 0;
        public static ushort vValidL = 0;
        public static ushort vValidD = 0;
        public static ushort vPwrDown = 0;
        public static ushort vPwrDown2 = 0;
        public static double vVHPrt = 0;
        public static double vVHRls = 0;
        public static double vVLPrt = 0;
        public static double vVLRls = 0;
        public static ushort vCHPrt = 0;
        public static ushort vCHPrt2 = 0;
        public static ushort vCHRls = 0;
        public static ushort vCLPrt = 0;
        public static ushort vCLPrt2 = 0;
        public static ushort vCLRls = 0;
        public static ushort vBlsEn = 0;
        public static ushort vAdjC = 0;
        public static ushort vAdjDC = 0;
        public static ushort vBlsDiff = 0;
        public static ushort v90 = 0;
        public static ushort v07 = 0;
        public static double cRemain = 0;
        public static double cDesign = 0;
        public static ushort tAONormal = 0;
        public static ushort tAOPwrDown = 0;
        public static uint crc32 = 0;

        /// <summary>
        /// The limits from here on are float, with about seven significant digits, while many
        /// neighbours are double. In a mixed comparison the float is widened, so 0.1f compared with
        /// 0.1 is unequal.
        /// </summary>
        public static float tHoVarm = 0;

        public static float tHuVarm = 0;

        public static float ChgoTarm = 0;

        public static float ChguTarm = 0;

        public static float ChgoVarm = 0;

        public static double TVoVarm = 0;

        public static double TVuVarm = 0;

        public static float DchgoTarm = 0;

        public static float DchguTarm = 0;
        //环境温度二级过温判断
        public static float EvnoTarm = 0;

        //环境温度二级欠温判断
        public static float EvnuTarm = 0;

        //功率管过温设置告警
        public static float PwroTarm = 0;

        //电池包的rts电流判断
        public static float DchgCarm = 0;

        //电池包过温告警-电芯
        public static float Corecell = 0;        
        
        public static float CoreTcell = 0;

        //电池包过温告警-环境
        public static float EnvTcell = 0;

        //CAN配置模式
        //can协议，can1:CAN2 2:SlowCAN 3:诸海
        public static byte func1 = 0;  //CAN配置方式

        //WIFI配置模式
        //WIFI协议， wifi1 串口 2 wifi

        public static byte func2 = 0;  //WIFI配置方式

        //（SOC预显示设置）
        //功能0x定义  func3, 功能0x定义 func3, 

        public static byte func3 = 0;

        public static byte func11 = 0;  //0010 CAN配置方式

        public static byte func21 = 0;  //WIFI配置方式


        public static byte func31 = 0;

        public static byte can1 = 0;

        public static byte can2 = 0;

        public static byte can3 = 0;

        public static byte can4 = 0;

        public static byte can5 = 0;

        public static byte can6 = 0;

        public static byte can7 = 0;

        public static byte can8 = 0;

        public static byte can9 = 0;

        public static byte can10 = 0;


        //环境温度二级过温判断
        public static float EvnhTarm = 0;

        public static float EvnhTrls = 0;

        //环境温度二级欠温判断

        public static float EvnlTarm = 0;

        public static float EvnlTrls = 0;

        //功率管过温设置告警
        public static float PwrhTarm = 0;

        //功率管过温恢复设置

        public static float PwrlTrls = 0;

        //过温设置告警 设置过温保护初始值

        public static float CorehTstC = 0;

        //过温设置告警 设置过温保护 Hi  2017-06-11修改

        public static float CorehTrC = 0;

        //过温设置告警 设置过温保护初始值

        public static float CorelTstC = 0;

        //过温设置告警 设置过温保护 Low 2017-06-11修改

        public static float CorelTrsC = 0;

        //过温设置告警 设置放电过温保护初始值

        public static float CorehTstDC = 0;

        //过温设置告警 设置放电过温保护 Hi 

        public static float CorehTrDC = 0;

        //过温设置告警 设置放电过温保护初始值

        public static float CorelTstDC = 0;

        //过温设置告警 设置放电过温保护 Hi 

        public static float CorelTrsDC = 0;

        //设置充电极限小电流
        public static double Curlpoint = 0;

        //设置充电极限大电流
        public static double Curhpoint = 0;

        //静电流触发速度
        public static double ChgCurrls = 0;

        //静电流触发速度Rls
        public static double DChgCurrls = 0;

        //充电过流保护点
        public static double ChgoCurP = 0;

        //放电过流保护点
        public static double DChgoCurP = 0;

        //过压点
        //低压电芯充放电下限值
        public static double thPoffV = 0;

        //高压电芯充放电上限值
        public static double thOnoV = 0;

        public static double thOnoVc = 0;

        //电芯放电欠压保护上限值
        public static double tVoVpro = 0;

        //电芯放电放电欠压保护恢复值

        public static double tVoVrls = 0;

        //电芯充电欠压保护上限值
        public static double tVuVpro = 0;

        //电芯放电放电欠压保护恢复值

        public static double tVuVrls = 0;

        //电芯充电过压保护上限值
        public static double thoVpro = 0;

        //电芯放电充电过压保护恢复值

        public static double thoVrls = 0;

        //电芯充电欠压保护上限值
        public static double thuVpro = 0;

        //电芯放电充电欠压保护恢复值

        public static double thuVrls = 0;

        //电芯平均压差放电判断值

        public static double AvgOnV = 0;

        //电芯平均压差放电判断值2
        public static double AvgOnVs = 0;

        //电阻平均修时的30%压差判断电压值

        public static double RhVlg = 0;

        //电阻平均修时的15%压差判断电压值
        public static double RlVlg = 0;

        //外部温度检测内阻确认电阻

        public static float OutfR = 0;

        //内部温度检测内阻确认电阻
        public static float CoreR = 0;
    }
}
