/*
 * A Web Forms page whose buttons each run a separate routine: hashing typed text, copying or
 * updating member records from an Access database, listing the tables and columns of two Access
 * files, re-hashing stored passwords, counting rows in an XML file, and filling a cart button's
 * item and return links. OnInit calls InitializeComponent, which hooks the button Click handlers
 * and Page_Load. Two nested classes form an output-conversion path: EncodingFilter sets the
 * response encoding and, for "zh-tw", wraps the response stream in G2B5Filter. G2B5Filter decodes
 * each written chunk as code page 936, swaps characters through two index-aligned tables, and
 * re-encodes the text with the response charset. The handlers that read an Access file path from a
 * text box pass it through BuildAccessConnectionString before opening a connection.
 */
namespace quatetra
{
    using System;
    using System.Data;
    using System.Data.OleDb;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.IO;
    using System.Security.Cryptography;
    using System.Data.SqlClient;
    using System.Xml;


    public class Test : System.Web.UI.Page
    {
        /// <summary>
        /// Server controls declared in the page markup; InitializeComponent attaches their Click
        /// handlers, so a button whose handler is not hooked there does nothing on postback.
        /// </summary>
        protected System.Web.UI.WebControls.Button Button1;
        protected System.Web.UI.WebControls.Button btnGetValue;
        protected System.Web.UI.WebControls.Button btnUploadUsers;
        protected System.Web.UI.WebControls.Button Button2;
        protected System.Web.UI.WebControls.TextBox TextBox3;
        protected System.Web.UI.WebControls.TextBox TextBox1;
        protected System.Web.UI.WebControls.Button btnGetDataTableSchema;
        protected System.Web.UI.WebControls.DataGrid dgTableSchema;
        protected System.Web.UI.WebControls.TextBox txtAccessFile1;
        protected System.Web.UI.WebControls.TextBox txtAccessFile2;
        protected System.Web.UI.WebControls.Label lblSchema1;
        protected System.Web.UI.WebControls.Label lblSchema2;
        protected System.Web.UI.WebControls.Button btnUpdatePassword;
        protected System.Web.UI.WebControls.TextBox txtUPFile;
        protected System.Web.UI.WebControls.Button btnCount;
        protected System.Web.UI.WebControls.Button btnGetXml;
        protected System.Web.UI.WebControls.Button btnTestFolder;

        #region 聊天内容过滤类
        /// <summary>
        /// Write-side stream wrapper installed as Response.Filter: page output passes through
        /// Write, is converted character by character, and goes on to the wrapped stream. Read,
        /// Seek, SetLength, Flush and Close all forward straight to the wrapped stream.
        /// </summary>
        public class G2B5Filter : Stream
        {
            /// <summary>
            /// Characters to be replaced. A character at index i here is swapped for the character
            /// at the same index in _tGB, so both constants must stay aligned one for one; adding,
            /// removing or reordering a character in only one of them shifts every later pair.
            /// </summary>
            const string _sGB =
                //-= << 简繁字符常量 >> =-//
                "皑蔼碍爱袄奥坝罢摆败颁办绊帮绑镑谤剥饱宝报鲍辈贝钡狈备惫绷笔毕毙币闭边编贬变辩辫标鳖别瘪" +
                "濒滨宾摈饼并拨钵铂驳卜补财参蚕残惭惨灿苍舱仓沧厕侧册测层诧搀掺蝉馋谗缠铲产阐颤场尝长偿肠厂畅钞" +
                "车彻尘陈衬撑称惩诚骋痴迟驰耻齿炽冲虫宠畴踌筹绸丑橱厨锄雏础储触处传疮闯创锤纯绰辞词赐聪葱囱从丛" +
                "凑蹿窜错达带贷担单郸掸胆惮诞弹当挡党荡档捣岛祷导盗灯邓敌涤递缔颠点垫电淀钓调谍叠钉顶锭订丢东动" +
                "栋冻斗犊独读赌镀锻断缎兑队对吨顿钝夺堕鹅额讹恶饿儿尔饵贰发罚阀珐矾钒烦范贩饭访纺飞诽废费纷坟奋" +
                "愤粪丰枫锋风疯冯缝讽凤肤辐抚辅赋复负讣妇缚该钙盖干赶秆赣冈刚钢纲岗镐搁鸽阁铬个给龚宫巩贡钩沟构" +
                "购够蛊顾剐挂关观馆惯贯广规硅归龟闺轨诡柜贵刽辊滚锅国过骇韩汉号阂鹤贺横轰鸿红后壶护沪户哗华画划" +
                "话怀坏欢环还缓换唤痪焕涣黄谎挥辉毁贿秽会烩汇讳诲绘荤浑伙获货祸击机积饥迹讥鸡绩缉极辑级挤几蓟剂" +
                "济计记际继纪夹荚颊贾钾价驾歼监坚笺间艰缄茧检碱硷拣捡简俭减荐槛鉴践贱见键舰剑饯渐溅涧将浆蒋桨奖" +
                "讲酱胶浇骄娇搅铰矫侥脚饺缴绞轿较阶节杰洁结诫届紧锦仅谨进晋烬尽劲荆茎鲸惊经颈静镜径痉竞净纠厩旧" +
                "驹举据锯惧剧鹃绢觉决诀绝钧军骏开凯颗壳课垦恳抠库裤夸块侩宽矿旷况亏岿窥馈溃扩阔蜡腊莱来赖蓝栏拦" +
                "篮阑兰澜谰揽览懒缆烂滥捞劳涝乐镭垒类泪篱离里鲤礼丽厉励砾历沥隶俩联莲连镰怜涟帘敛脸链恋炼练粮凉" +
                "两辆谅疗辽镣猎临邻鳞凛赁龄铃凌灵岭领馏刘龙聋咙笼垄拢陇楼娄搂篓芦卢颅庐炉掳卤虏鲁赂禄录陆驴吕铝" +
                "侣屡缕虑滤绿峦挛孪滦乱抡轮伦仑沦纶论萝罗逻锣箩骡骆络妈玛码蚂马骂吗买麦卖迈脉瞒馒蛮满谩猫锚铆贸" +
                "么霉没镁门闷们锰梦谜弥觅幂绵缅庙灭悯闽鸣铭谬谋亩钠纳难挠脑恼闹馁内拟腻撵捻酿鸟聂啮镊镍柠狞宁拧" +
                "泞钮纽脓浓农疟诺欧鸥殴呕沤盘庞抛赔喷鹏骗飘频贫苹凭评泼颇扑铺朴谱栖凄脐齐骑岂启气弃讫牵扦铅迁签" +
                "谦钱钳潜浅谴堑枪呛墙蔷强抢锹桥乔侨翘窍窃钦亲寝轻氢倾顷请庆琼穷趋区躯驱龋颧权劝却鹊确让饶扰绕热" +
                "韧认纫荣绒软锐闰润洒萨鳃赛叁伞丧骚扫涩杀纱筛晒删闪陕赡缮伤赏烧绍赊摄慑设绅审婶肾渗声绳胜圣师狮" +
                "湿诗尸时蚀实识驶势适释饰视试寿兽枢输书赎属术树竖数帅双谁税顺说硕烁丝饲耸怂颂讼诵擞苏诉肃虽随绥" +
                "岁孙损笋缩琐锁獭挞态摊贪瘫滩坛谭谈叹汤烫涛绦讨腾誊锑题体屉条贴铁厅听烃铜统头秃图涂团颓蜕脱鸵驮" +
                "驼椭洼袜弯湾顽万网韦违围为潍维苇伟伪纬谓卫温闻纹稳问瓮挝蜗涡窝卧呜钨乌污诬无芜吴坞雾务误锡牺袭" +
                "习铣戏细虾辖峡侠狭厦吓鲜纤咸贤衔闲显险现献县馅羡宪线厢镶乡详响项萧嚣销晓啸蝎协挟携胁谐写泻谢锌" +
                "衅兴汹锈绣虚嘘须许叙绪续轩悬选癣绚学勋询寻驯训讯逊压鸦鸭哑亚讶阉烟盐严颜阎艳厌砚彦谚验鸯杨扬疡" +
                "阳痒养样瑶摇尧遥窑谣药爷页业叶医铱颐遗仪蚁艺亿忆义诣议谊译异绎荫阴银饮隐樱婴鹰应缨莹萤营荧蝇赢" +
                "颖哟拥佣痈踊咏涌优忧邮铀犹诱舆鱼渔娱与屿语吁御狱誉预驭鸳渊辕园员圆缘远愿约跃钥岳粤悦阅云郧匀陨" +
                "运蕴酝晕韵杂灾载攒暂赞赃脏凿枣责择则泽贼赠扎札轧铡闸栅诈斋债毡盏斩辗崭栈战绽张涨帐账胀赵蛰辙" +
                "锗这贞针侦诊镇阵挣睁狰争帧郑证织职执纸挚掷帜质滞钟终种肿众诌轴皱昼骤猪诸诛烛瞩嘱贮铸筑驻专砖转赚" +
                "桩庄装妆壮状锥赘坠缀谆着浊兹资渍踪综总纵邹诅组钻亘芈啬厍厣靥赝匦匮赜刭刿剀伛伥伧伫侪侬俦俨俪俣" +
                "偾偬偻傥傧傩佥籴黉冁凫兖衮亵脔禀冢讦讧讪讴讵讷诂诃诋诏诒诓诔诖诘诙诜诟诠诤诨诩诮诰诳诶诹诼诿谀" +
                "谂谄谇谌谏谑谒谔谕谖谙谛谘谝谟谠谡谥谧谪谫谮谯谲谳谵谶卺陉陧邝邬邺郏郐郓郦刍奂劢巯垩圹坜垆垭垲" +
                "埘埚埙芗苈苋苌苁苎茏茑茔茕荛荜荞荟荠荦荥荩荪荭莳莴莅莸莺萦蒇蒉蒌蓦蓠蓣蔹蔺蕲薮藓奁尴扪抟挢掴" +
                "掼揿摅撄撷撸撺叽呒呓呖呗咛哒哓哔哕哙哜哝唛唠唢啧啭喽喾嗫嗳辔嘤噜囵帏帱帻帼岖岘岚峄峤峥崂崃嵘" +
                "嵛嵝巅徕犷狯狲猃猡猕饧饨饩饪饫饬饴饷饽馀馄馊馍馐馑馔庑赓廪忏怃怄忾怅怆怿恸恹恻恺恽悭惬愠愦懔" +
                "闩闫闱闳闵闶闼闾阃阄阆阈阊阌阍阏阒阕阖阗阙阚沣沩泷泸泺泾浃浈浍浏浒浔涞涠渎渑渖渌溆滟滠滢滗潆" +
                "潇潋潴濑灏骞迩迳逦屦弪妩妪妫姗娅娆娈娲娴婵媪嫒嫔嫱嬷驵驷驸驺驿驽骀骁骅骈骊骐骒骓骖骘骛骜骝骟骠" +
                "骢骣骥骧纡纣纥纨纩纭纰纾绀绁绂绉绋绌绗绛绠绡绨绫绮绯绲缍绶绺绻绾缁缂缃缇缈缋缌缏缑缒缗缙缜缛缟缡" +
                "缢缣缤缥缦缧缪缫缬缭缯缱缲缳缵玑玮珏珑顼玺珲琏瑷璎璇瓒韪韫韬杩枥枨枞枭栉栊栌栀栎柽桠桡桢桤桦桧" +
                "栾棂椟椠椤椁榄榇榈榉槟槠樯橥橹橼檐檩殁殇殒殓殚殡轫轭轲轳轵轶轸轹轺轼轾辁辂辄辇辋辍辎辏辘辚戋戗" +
                "戬瓯昙晔晖暧贲贳贶贻贽赀赅赆赈赉赇赕赙觇觊觋觌觎觏觐觑毵氇氩氲牍胧胪胫脍脶腌腽膑欤飑飒飓飕飙毂" +
                "齑斓炀炜炖烨焖焘祢祯禅怼悫愍懑戆沓泶矶砀砗砺砻硖硗碛碜龛睐睑畲罴羁钆钇钋钊钌钍钏钐钔钗钕钛钣钤" +
                "钫钪钭钬钯钰钲钴钶钸钹钺钼钽钿铄铈铉铊铋铌铍铎铐铑铒铕铖铗铙铛铟铠铢铤铥铧铨铪铩铫铮铯铳铴铵铷" +
                "铹铼铽铿锂锆锇锉锊锒锓锔锕锖锛锞锟锢锩锬锱锲锴锶锷锸锼锾镂锵镆镉镌镏镒镓镔镖镗镘镙镛镞镟镝镡镤" +
                "镦镧镨镪镫镬镯镱镳锺穑鸠鸢鸨鸩鸪鸫鸬鸲鸱鸶鸸鸷鸹鸺鸾鹁鹂鹄鹆鹇鹈鹉鹌鹎鹑鹕鹗鹞鹣鹦鹧鹨鹩鹪鹫鹬" +
                "鹭鹳疖疠痨痫瘅瘗瘿瘾癞癫窦窭裆裢裣裥褛褴襁皲耧聍聩顸颀颃颉颌颏颔颚颛颞颟颡颢颦虬虮虿蚬蚝蛎蛏蛱" +
                "蛲蛳蛴蝈蝾蝼罂笃笕笾筚筝箦箧箨箪箫篑簖籁舣舻袅羟糁絷麸趱酽酾鹾趸跄跖跞跷跸跹跻踬踯蹑蹒蹰躏躜觞" +
                "觯靓雳霁霭龀龃龅龆龇龈龉龊龌黾鼋鼍隽雠銮錾鱿鲂鲅鲈稣鲋鲎鲐鲒鲔鲕鲚鲛鲞鲟鲠鲡鲢鲣鲥鲦鲧鲨鲩鲫鲭鲮鲰鲱鲲鲳" +
                "鲵鲶鲷鲻鲽鳄鳅鳆鳇鳌鳍鳎鳏鳐鳓鳔鳕鳗鳜鳝鳟鳢鞑鞯鹘髅髋髌魇魉飨餍鬓黩黪鼹";
            /// <summary>
            /// Replacement characters, read only through the index found in _sGB.
            /// </summary>
            const string _tGB =
                "皚藹礙愛襖奧壩罷擺敗頒辦絆幫綁鎊謗剝飽寶報鮑輩貝鋇狽備憊繃筆畢斃幣閉邊編貶變辯辮標鱉別癟" +
                "瀕濱賓擯餅並撥缽鉑駁蔔補財參蠶殘慚慘燦蒼艙倉滄廁側冊測層詫攙摻蟬饞讒纏鏟產闡顫場嘗長償腸廠暢" +
                "鈔車徹塵陳襯撐稱懲誠騁癡遲馳恥齒熾沖蟲寵疇躊籌綢醜櫥廚鋤雛礎儲觸處傳瘡闖創錘純綽辭詞賜聰蔥囪" +
                "從叢湊躥竄錯達帶貸擔單鄲撣膽憚誕彈當擋黨蕩檔搗島禱導盜燈鄧敵滌遞締顛點墊電澱釣調諜疊釘頂錠訂" +
                "丟東動棟凍鬥犢獨讀賭鍍鍛斷緞兌隊對噸頓鈍奪墮鵝額訛惡餓兒爾餌貳發罰閥琺礬釩煩範販飯訪紡飛誹廢" +
                "費紛墳奮憤糞豐楓鋒風瘋馮縫諷鳳膚輻撫輔賦複負訃婦縛該鈣蓋幹趕稈贛岡剛鋼綱崗鎬擱鴿閣鉻個給龔宮" +
                "鞏貢鉤溝構購夠蠱顧剮掛關觀館慣貫廣規矽歸龜閨軌詭櫃貴劊輥滾鍋國過駭韓漢號閡鶴賀橫轟鴻紅後壺護" +
                "滬戶嘩華畫劃話懷壞歡環還緩換喚瘓煥渙黃謊揮輝毀賄穢會燴彙諱誨繪葷渾夥獲貨禍擊機積饑跡譏雞績緝" +
                "極輯級擠幾薊劑濟計記際繼紀夾莢頰賈鉀價駕殲監堅箋間艱緘繭檢堿鹼揀撿簡儉減薦檻鑒踐賤見鍵艦劍餞" +
                "漸濺澗將漿蔣槳獎講醬膠澆驕嬌攪鉸矯僥腳餃繳絞轎較階節傑潔結誡屆緊錦僅謹進晉燼盡勁荊莖鯨驚經頸靜" +
                "鏡徑痙競淨糾廄舊駒舉據鋸懼劇鵑絹覺決訣絕鈞軍駿開凱顆殼課墾懇摳庫褲誇塊儈寬礦曠況虧巋窺饋潰擴闊" +
                "蠟臘萊來賴藍欄攔籃闌蘭瀾讕攬覽懶纜爛濫撈勞澇樂鐳壘類淚籬離裏鯉禮麗厲勵礫曆瀝隸倆聯蓮連鐮憐漣簾" +
                "斂臉鏈戀煉練糧涼兩輛諒療遼鐐獵臨鄰鱗凜賃齡鈴淩靈嶺領餾劉龍聾嚨籠壟攏隴樓婁摟簍蘆盧顱廬爐擄鹵" +
                "虜魯賂祿錄陸驢呂鋁侶屢縷慮濾綠巒攣孿灤亂掄輪倫侖淪綸論蘿羅邏鑼籮騾駱絡媽瑪碼螞馬罵嗎買麥賣邁" +
                "脈瞞饅蠻滿謾貓錨鉚貿麼黴沒鎂門悶們錳夢謎彌覓冪綿緬廟滅憫閩鳴銘謬謀畝鈉納難撓腦惱鬧餒內擬膩攆撚" +
                "釀鳥聶齧鑷鎳檸獰甯擰濘鈕紐膿濃農瘧諾歐鷗毆嘔漚盤龐拋賠噴鵬騙飄頻貧蘋憑評潑頗撲鋪樸譜棲淒臍齊" +
                "騎豈啟氣棄訖牽扡鉛遷簽謙錢鉗潛淺譴塹槍嗆牆薔強搶鍬橋喬僑翹竅竊欽親寢輕氫傾頃請慶瓊窮趨區軀驅齲" +
                "顴權勸卻鵲確讓饒擾繞熱韌認紉榮絨軟銳閏潤灑薩鰓賽三傘喪騷掃澀殺紗篩曬刪閃陝贍繕傷賞燒紹賒攝懾設" +
                "紳審嬸腎滲聲繩勝聖師獅濕詩屍時蝕實識駛勢適釋飾視試壽獸樞輸書贖屬術樹豎數帥雙誰稅順說碩爍絲飼聳" +
                "慫頌訟誦擻蘇訴肅雖隨綏歲孫損筍縮瑣鎖獺撻態攤貪癱灘壇譚談歎湯燙濤絛討騰謄銻題體屜條貼鐵廳聽烴銅" +
                "統頭禿圖塗團頹蛻脫鴕馱駝橢窪襪彎灣頑萬網韋違圍為濰維葦偉偽緯謂衛溫聞紋穩問甕撾蝸渦窩臥嗚鎢烏" +
                "汙誣無蕪吳塢霧務誤錫犧襲習銑戲細蝦轄峽俠狹廈嚇鮮纖鹹賢銜閑顯險現獻縣餡羨憲線廂鑲鄉詳響項蕭囂" +
                "銷曉嘯蠍協挾攜脅諧寫瀉謝鋅釁興洶鏽繡虛噓須許敘緒續軒懸選癬絢學勳詢尋馴訓訊遜壓鴉鴨啞亞訝閹煙" +
                "鹽嚴顏閻豔厭硯彥諺驗鴦楊揚瘍陽癢養樣瑤搖堯遙窯謠藥爺頁業葉醫銥頤遺儀蟻藝億憶義詣議誼譯異繹蔭" +
                "陰銀飲隱櫻嬰鷹應纓瑩螢營熒蠅贏穎喲擁傭癰踴詠湧優憂郵鈾猶誘輿魚漁娛與嶼語籲禦獄譽預馭鴛淵轅園" +
                "員圓緣遠願約躍鑰嶽粵悅閱雲鄖勻隕運蘊醞暈韻雜災載攢暫贊贓髒鑿棗責擇則澤賊贈紮劄軋鍘閘柵詐齋債氈" +
                "盞斬輾嶄棧戰綻張漲帳賬脹趙蟄轍鍺這貞針偵診鎮陣掙睜猙爭幀鄭證織職執紙摯擲幟質滯鍾終種腫眾謅軸" +
                "皺晝驟豬諸誅燭矚囑貯鑄築駐專磚轉賺樁莊裝妝壯狀錐贅墜綴諄著濁茲資漬蹤綜總縱鄒詛組鑽亙羋嗇厙厴" +
                "靨贗匭匱賾剄劌剴傴倀傖佇儕儂儔儼儷俁僨傯僂儻儐儺僉糴黌囅鳧兗袞褻臠稟塚訐訌訕謳詎訥詁訶詆詔詒" +
                "誆誄詿詰詼詵詬詮諍諢詡誚誥誑誒諏諑諉諛諗諂誶諶諫謔謁諤諭諼諳諦諮諞謨讜謖諡謐謫譾譖譙譎讞譫讖" +
                "巹陘隉鄺鄔鄴郟鄶鄆酈芻奐勱巰堊壙壢壚埡塏塒堝塤薌藶莧萇蓯苧蘢蔦塋煢蕘蓽蕎薈薺犖滎藎蓀葒蒔萵蒞" +
                "蕕鶯縈蕆蕢蔞驀蘺蕷蘞藺蘄藪蘚奩尷捫摶撟摑摜撳攄攖擷擼攛嘰嘸囈嚦唄嚀噠嘵嗶噦噲嚌噥嘜嘮嗩嘖囀嘍嚳" +
                "囁噯轡嚶嚕圇幃幬幘幗嶇峴嵐嶧嶠崢嶗崍嶸崳嶁巔徠獷獪猻獫玀獼餳飩餼飪飫飭飴餉餑餘餛餿饃饈饉饌廡" +
                "賡廩懺憮慪愾悵愴懌慟懨惻愷惲慳愜慍憒懍閂閆闈閎閔閌闥閭閫鬮閬閾閶閿閽閼闃闋闔闐闕闞灃溈瀧瀘濼涇" +
                "浹湞澮瀏滸潯淶潿瀆澠瀋淥漵灩灄瀅潷瀠瀟瀲瀦瀨灝騫邇逕邐屨弳嫵嫗媯姍婭嬈孌媧嫻嬋媼嬡嬪嬙嬤駔駟駙" +
                "騶驛駑駘驍驊駢驪騏騍騅驂騭騖驁騮騸驃驄驏驥驤紆紂紇紈纊紜紕紓紺絏紱縐紼絀絎絳綆綃綈綾綺緋緄綞綬" +
                "綹綣綰緇緙緗緹緲繢緦緶緱縋緡縉縝縟縞縭縊縑繽縹縵縲繆繅纈繚繒繾繰繯纘璣瑋玨瓏頊璽琿璉璦瓔璿瓚" +
                "韙韞韜榪櫪棖樅梟櫛櫳櫨梔櫟檉椏橈楨榿樺檜欒欞櫝槧欏槨欖櫬櫚櫸檳櫧檣櫫櫓櫞簷檁歿殤殞殮殫殯軔軛軻" +
                "轤軹軼軫轢軺軾輊輇輅輒輦輞輟輜輳轆轔戔戧戩甌曇曄暉曖賁貰貺貽贄貲賅贐賑賚賕賧賻覘覬覡覿覦覯覲覷" +
                "毿氌氬氳牘朧臚脛膾腡醃膃臏歟颮颯颶颼飆轂齏斕煬煒燉燁燜燾禰禎禪懟愨湣懣戇遝澩磯碭硨礪礱硤磽磧" +
                "磣龕睞瞼佘羆羈釓釔釙釗釕釷釧釤鍆釵釹鈦鈑鈐鈁鈧鈄鈥鈀鈺鉦鈷鈳鈽鈸鉞鉬鉭鈿鑠鈰鉉鉈鉍鈮鈹鐸銬銠鉺銪鋮" +
                "鋏鐃鐺銦鎧銖鋌銩鏵銓鉿鎩銚錚銫銃鐋銨銣鐒錸鋱鏗鋰鋯鋨銼鋝鋃鋟鋦錒錆錛錁錕錮錈錟錙鍥鍇鍶鍔鍤" +
                "鎪鍰鏤鏘鏌鎘鐫鎦鎰鎵鑌鏢鏜鏝鏍鏞鏃鏇鏑鐔鏷鐓鑭鐠鏹鐙鑊鐲鐿鑣鍾穡鳩鳶鴇鴆鴣鶇鸕鴝鴟鷥鴯鷙鴰" +
                "鵂鸞鵓鸝鵠鵒鷳鵜鵡鵪鵯鶉鶘鶚鷂鶼鸚鷓鷚鷯鷦鷲鷸鷺鸛癤癘癆癇癉瘞癭癮癩癲竇窶襠褳襝襇褸襤繈皸耬聹" +
                "聵頇頎頏頡頜頦頷顎顓顳顢顙顥顰虯蟣蠆蜆蠔蠣蟶蛺蟯螄蠐蟈蠑螻罌篤筧籩篳箏簀篋籜簞簫簣籪籟艤艫" +
                "嫋羥糝縶麩趲釅釃鹺躉蹌蹠躒蹺蹕躚躋躓躑躡蹣躕躪躦觴觶靚靂霽靄齔齟齙齠齜齦齬齪齷黽黿鼉雋讎鑾" +
                "鏨魷魴鮁鱸穌鮒鱟鮐鮚鮪鮞鱭鮫鯗鱘鯁鱺鰱鰹鰣鰷鯀鯊鯇鯽鯖鯪鯫鯡鯤鯧鯢鯰鯛鯔鰈鱷鰍鰒鰉鼇鰭" +
                "鰨鰥鰩鰳鰾鱈鰻鱖鱔鱒鱧韃韉鶻髏髖髕魘魎饗饜鬢黷黲鼴";

            /// <summary>
            /// The stream that receives converted bytes; when set up by EncodingFilter it is the
            /// response filter that was in place before wrapping.
            /// </summary>
            private System.IO.Stream _sink;
            /// <summary>
            /// Kept only for the Position property and never forwarded to _sink or advanced by
            /// Write.
            /// </summary>
            private long _position;
            /// <summary>
            /// One stateful decoder per filter instance, so a multi-byte character split across two
            /// Write calls is held back from the first call and finished in the next rather than
            /// becoming two bad characters.
            /// </summary>
            private System.Text.Decoder _decoder = System.Text.Encoding.GetEncoding(936).GetDecoder();

            /// <summary>
            /// The sink is kept as given; every forwarded call uses it, so it must be non-null.
            /// </summary>
            public G2B5Filter(System.IO.Stream sink)
            {
                _sink = sink;
            }

            public override bool CanRead
            {
                get
                {
                    return true;
                }
            }

            public override bool CanSeek
            {
                get
                {
                    return true;
                }
            }

            public override bool CanWrite
            {
                get
                {
                    return true;
                }
            }

            /// <summary>
            /// Always reports zero, whatever has been written through the filter.
            /// </summary>
            public override long Length
            {
                get
                {
                    return 0;
                }
            }

            /// <summary>
            /// Get and set touch only the local field; Seek, by contrast, moves the wrapped stream.
            /// </summary>
            public override long Position
            {
                get
                {
                    return _position;
                }

                set
                {
                    _position = value;
                }
            }

            public override long Seek(long offset, System.IO.SeekOrigin direction)
            {
                return _sink.Seek(offset, direction);
            }

            public override void SetLength(long length)
            {
                _sink.SetLength(length);
            }

            public override void Close()
            {
                _sink.Close();
            }

            public override void Flush()
            {
                _sink.Flush();
            }

            /// <summary>
            /// Reads are passed through untouched; only Write converts.
            /// </summary>
            public override int Read(byte[] buffer, int offset, int count)
            {
                return _sink.Read(buffer, offset, count);
            }

            // 简繁转换过滤
            public override void Write(byte[] buffer, int offset, int count)
            {
                // Set here to code page 936 and later replaced by the response charset before
                // encoding.
                System.Text.Encoding ec = System.Text.Encoding.GetEncoding(936);

                // GetCharCount sizes the array first and GetChars then fills it; both use the same
                // decoder, so state carried from an earlier call is counted the same way in each.
                char[] chars = new char[_decoder.GetCharCount(buffer, offset, count)];
                _decoder.GetChars(buffer, offset, count, chars, 0);
                string strOriginalBody = new string(chars);

                // Each pass looks up the character now at position i. Because Replace changes
                // every occurrence in the whole string at once, a repeated character is converted
                // on its first hit, and later positions already hold replacement characters.
                for (int i = 0; i < strOriginalBody.Length; i++)
                {
                    int ix = _sGB.IndexOf(strOriginalBody[i]);

                    // Characters not found in _sGB, such as ASCII markup, are left unchanged.
                    if (ix != -1)
                        strOriginalBody = strOriginalBody.Replace(_sGB[ix], _tGB[ix]);
                }


                // Output bytes use Response.Charset, which EncodingFilter sets to "BIG5" right
                // after installing this filter, so the charset is read here at write time rather
                // than when the filter is built.
                ec = System.Text.Encoding.GetEncoding(HttpContext.Current.Response.Charset);


                // The converted text is encoded once to build the buffer and measured once for the
                // count; both use the same encoding and string, so the count matches the buffer
                // length.
                _sink.Write(ec.GetBytes(strOriginalBody), 0, ec.GetByteCount(strOriginalBody));

            }
        }
        #endregion

        #region 编码设置类
        /// <summary>
        /// Applies a language setting to the page's response; it holds the page and changes the
        /// response only when G2BEncoding is called.
        /// </summary>
        public class EncodingFilter
        {
            private System.Web.UI.Page thisPage;

            // Constructor
            public EncodingFilter(System.Web.UI.Page mPage)
            {
                // The page reference is stored as given; G2BEncoding reads its Response each call.
                thisPage = mPage;
            }

            public void G2BEncoding(string EncodingStyle)
            {
                // For "zh-tw", three steps in order: page output is encoded as code page 936 so
                // the filter's decoder reads it correctly, the existing filter becomes the sink of
                // a new G2B5Filter, and Charset is set so the filter re-encodes and the header
                // declares the same charset.
                if (EncodingStyle == "zh-tw")
                {
                    thisPage.Response.ContentEncoding = System.Text.Encoding.GetEncoding(936);
                    // Wrapping the current filter keeps any earlier filter in the chain instead of
                    // replacing it.
                    thisPage.Response.Filter = new G2B5Filter(thisPage.Response.Filter);
                    thisPage.Response.Charset = "BIG5";
                }
                // For "zh-cn" the response is only switched to GB2312 with no filter; any other
                // value, including null, leaves the response unchanged.
                if (EncodingStyle == "zh-cn")
                {
                    thisPage.Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    thisPage.Response.Charset = "GB2312";
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns WebUtils.GetString's result for the key unchanged.
        /// </summary>
        public string GetResourceString(string str)
        {
            return WebUtils.GetString(str);
        }

        /// <summary>
        /// 根据带逗号的String返回一个字段值DataTable
        /// </summary>
        /// <param name="strFieldValues"></param>
        /// <returns></returns>
        public System.Data.DataTable GetValuesTable(string strFieldValues)
        {
            // Builds a three-column table with one row per integer found in the comma-separated
            // input.
            System.Data.DataTable dt = new System.Data.DataTable();

            ProductFieldDB FieldValues = new ProductFieldDB();

            // Splitting on commas keeps empty entries, for example "3,,5" gives "3", "" and "5".
            string[] FValues = strFieldValues.Split(',');

            dt.Columns.Add(new System.Data.DataColumn("FieldID", typeof(int)));
            dt.Columns.Add(new System.Data.DataColumn("FieldName", typeof(string)));
            dt.Columns.Add(new System.Data.DataColumn("FieldValue", typeof(string)));

            for (int i = 0; i < FValues.Length; i++)
            {
                try
                {
                    // Entries that are not whole numbers, such as "" or "x", make int.Parse throw;
                    // the empty catch skips that entry, so "3,x,5" yields rows 3 and 5 only.
                    int fid = int.Parse(FValues[i].ToString());

                    DataRow myRow = dt.NewRow();
                    // The same parsed number fills all three columns; the two string columns
                    // receive its text form, so 3 is stored as "3".
                    myRow[0] = fid;
                    myRow[1] = fid;
                    myRow[2] = fid;
                    dt.Rows.Add(myRow);
                }
                catch { }
            }


            return dt;
        }



        /// <summary>
        /// Hashes the input with MD5 and returns 16 lowercase hex characters taken from the middle
        /// of the 32-character digest.
        /// </summary>
        private string GetMD5String(string strInput)
        {
            // Encoding.Default depends on the server's system code page, so the same text can hash
            // differently on machines with different settings.
            byte[] b = System.Text.Encoding.Default.GetBytes(strInput);

            b = new System.Security.Cryptography.MD5CryptoServiceProvider().ComputeHash(b);

            string ret = "";

            // Each of the 16 digest bytes becomes two hex digits; PadLeft restores the leading
            // zero dropped by "x", so byte 0x0A becomes "0a" rather than "a".
            for (int i = 0; i < b.Length; i++)

                ret += b[i].ToString("x").PadLeft(2, '0');

            // Characters 8 through 23 of the 32-character string, which correspond to digest bytes
            // 4 through 11.
            return ret.Substring(8, 16);

        }

        /// <summary>
        /// Turns a path relative to the application base directory into a Jet OLE DB connection
        /// string, or throws ArgumentException when the resolved path leaves that directory or
        /// contains a semicolon.
        /// </summary>
        private static string BuildAccessConnectionString(string relativePath)
        {
            string baseDir = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory);
            // The trailing separator makes the prefix test exact: with base "C:\site\", a path in
            // "C:\site2\" does not match, whereas "C:\site" alone would let it through.
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseDir += Path.DirectorySeparatorChar;
            // GetFullPath collapses "..", so with base "C:\site\", "db\a.mdb" becomes
            // "C:\site\db\a.mdb" and passes, while "..\x.mdb" becomes "C:\x.mdb" and is rejected
            // by the next check.
            string fullPath = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory + relativePath);
            // A semicolon would start another keyword in the connection string, so any path
            // containing one is refused before it is concatenated below.
            if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase) || fullPath.IndexOf(';') >= 0)
                throw new ArgumentException("relativePath");
            return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + fullPath;
        }

        /// <summary>
        /// InitializeComponent runs before base.OnInit, so the Load handler is attached before the
        /// page raises its later events; without this call Page_Load and every button handler would
        /// never run.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Button1.Click += new System.EventHandler(this.Button1_Click);
            this.btnUploadUsers.Click += new System.EventHandler(this.btnUploadUsers_Click);
            this.btnGetValue.Click += new System.EventHandler(this.btnGetValue_Click);
            this.btnGetDataTableSchema.Click += new System.EventHandler(this.btnGetDataTableSchema_Click);
            this.btnUpdatePassword.Click += new System.EventHandler(this.btnUpdatePassword_Click);
            this.btnCount.Click += new System.EventHandler(this.btnCount_Click);
            this.btnGetXml.Click += new System.EventHandler(this.btnGetXml_Click);
            this.btnTestFolder.Click += new System.EventHandler(this.btnTestFolder_Click);
            this.UploadCompleteCartButton1.Click += new System.EventHandler(this.UploadCompleteCartButton1_Click);
            this.Load += new System.EventHandler(this.Page_Load);

        }

        /// <summary>
        /// Writes the 16-character hash of the trimmed TextBox1 text straight into the response.
        /// </summary>
        private void Button1_Click(object sender, System.EventArgs e)
        {
            Response.Write(GetMD5String(this.TextBox1.Text.Trim()));
        }

        /// <summary> 
        /// 取得縮圖
        /// </summary>
        private void GetThumbnailPic(int width)
        {
            // Source and target files are fixed absolute paths, so this routine only works on a
            // host where that drive and folder exist.
            string filePath = @"G:\wwwroot\MeltaRo1x\MeltaRo_WebUI\Upload\B-50.jpg"; //來源檔案路徑 
            string strSavePath = @"G:\wwwroot\MeltaRo1x\MeltaRo_WebUI\Upload\B-502.jpg";   //儲存檔案路徑
            System.Drawing.Image sourceImage = System.Drawing.Image.FromFile(filePath); //來源檔案

            #region 取得轉換的寬高
            // Width is fixed at 220 and height keeps the aspect ratio with integer division: a
            // 1000×600 source gives 600*220/1000 = 132, so the result is 220×132.
            Size s = new Size(220, sourceImage.Height * 220 / sourceImage.Width);
            #endregion

            #region 開啟一張畫布 並取得畫家
            System.Drawing.Image newImage = new System.Drawing.Bitmap(s.Width, s.Height);
            Graphics Painter = Graphics.FromImage(newImage);
            #endregion

            #region 取得好的畫質
            Painter.InterpolationMode = InterpolationMode.HighQualityBicubic;
            Painter.SmoothingMode = SmoothingMode.HighQuality;
            #endregion

            #region 清除畫布
            // White fill shows through wherever the source has transparent pixels.
            Painter.Clear(Color.White);
            #endregion

            #region 將要被畫上畫布的圖片
            // The whole source rectangle is scaled into the whole target rectangle with the
            // high-quality bicubic settings above.
            Painter.DrawImage(sourceImage, new Rectangle(0, 0, newImage.Width, newImage.Height),
                new Rectangle(0, 0, sourceImage.Width, sourceImage.Height), GraphicsUnit.Pixel);
            #endregion


            #region 儲存成檔案
            // Saved as JPEG regardless of the source format.
            newImage.Save(strSavePath, ImageFormat.Jpeg);
            #endregion

            #region 清除資源
            Painter.Dispose();
            #endregion
        }

        private void btnGetValue_Click(object sender, System.EventArgs e)
        {
            // 组建存取資料的 connection 類別物件, 這裡使用Access檔案
            OleDbConnection myConnection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + AppDomain.CurrentDomain.BaseDirectory + "db/ly.mdb");

            // 組建存取資料表的 command 類別物件
            OleDbDataAdapter myCommand = new OleDbDataAdapter("SELECT UserName,UserPassword FROM Dv_User ORDER BY UserID", myConnection);

            // DataSet 是 connectionless data, 類似 Local 端 DB, 因此可先將DB資料放至 DataSet 中
            System.Data.DataSet myDataSet = new System.Data.DataSet();

            // The connection is opened only for the Fill and closed right after; rows are then
            // worked on from the DataSet.
            myConnection.Open();
            myCommand.Fill(myDataSet, "Members");
            myConnection.Close();

            MemberDB Mb = new MemberDB();

            // For each row read from db/ly.mdb, the password is copied to the member of the same
            // trimmed name, and names not found through MemberDB are skipped.
            for (int i = 0; i < myDataSet.Tables[0].Rows.Count; i++)
            {
                if (Mb.MemberNameExist(myDataSet.Tables[0].Rows[i]["UserName"].ToString().Trim()))
                    Mb.UpdatePW(myDataSet.Tables[0].Rows[i]["UserName"].ToString().Trim(), myDataSet.Tables[0].Rows[i]["UserPassword"].ToString().Trim());
            }
        }

        private void dgProuctFields_ItemCreated(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
        {

        }

        private void dgProuctFields_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
        {

        }

        private void dgProuctFields_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
        {

        }


        /// <summary>
        /// Copies users from db/ly.mdb whose UserID is at least the value typed in txtUserID into
        /// MemberDB, adding only names that do not already exist.
        /// </summary>
        private void btnUploadUsers_Click(object sender, System.EventArgs e)
        {
            string UserID = this.txtUserID.Text.Trim();

            // 组建存取資料的 connection 類別物件, 這裡使用Access檔案
            OleDbConnection myConnection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + AppDomain.CurrentDomain.BaseDirectory + "db/ly.mdb");

            // 組建存取資料表的 command 類別物件
            OleDbDataAdapter myCommand = new OleDbDataAdapter("SELECT UserName,UserPassword,UserEmail,UserMobile,identify,userqq,realname FROM Dv_User Where UserID >= ? ORDER BY UserID", myConnection);
            // OLE DB binds parameters by position to each "?", not by name, so "@UserID" is only a
            // label. A non-numeric or empty txtUserID makes int.Parse throw before any query runs.
            myCommand.SelectCommand.Parameters.AddWithValue("@UserID", int.Parse(UserID));

            // DataSet 是 connectionless data, 類似 Local 端 DB, 因此可先將DB資料放至 DataSet 中
            System.Data.DataSet myDataSet = new System.Data.DataSet();

            myConnection.Open();
            myCommand.Fill(myDataSet, "Members");
            myConnection.Close();

            MemberDB Mb = new MemberDB();

            // Rows are processed in UserID order; a name already present is left as it is, so
            // running the button again does not add duplicates for those names.
            for (int i = 0; i < myDataSet.Tables[0].Rows.Count; i++)
            {
                // The existence check uses the trimmed name, and the same trimmed name is passed
                // to AddMember as its first argument.
                if (!Mb.MemberNameExist(myDataSet.Tables[0].Rows[i]["UserName"].ToString().Trim()))
                {
                    Mb.AddMember(myDataSet.Tables[0].Rows[i]["UserName"].ToString().Trim(),
                        myDataSet.Tables[0].Rows[i]["UserPassword"].ToString(),
                        myDataSet.Tables[0].Rows[i]["UserEmail"].ToString(),
                        true,
                        "0",
                        "",
                        System.DateTime.Now,
                        myDataSet.Tables[0].Rows[i]["userqq"].ToString(),
                        "",
                        "",
                        myDataSet.Tables[0].Rows[i]["UserName"].ToString(),
                        "siteadmin",
                        true,
                        System.DateTime.Now,
                        myDataSet.Tables[0].Rows[i]["realname"].ToString(),
                        System.DateTime.Now,
                        1,
                        "nophoto.gif",
                        "暂无自我介绍",
                        0,
                        0,
                        1
                        );
                }
            }
        }

        /// <summary>
        /// Lists the tables of two Access files, each table in bold followed by its column names,
        /// into lblSchema1 and lblSchema2, then hides dgTableSchema.
        /// </summary>
        private void btnGetDataTableSchema_Click(object sender, System.EventArgs e)
        {
            string filePath1 = this.txtAccessFile1.Text.Trim();
            string filePath2 = this.txtAccessFile2.Text.Trim();

            string sSchema = "";
            // Either path that resolves outside the base directory throws here, before anything is
            // written to the labels.
            OleDbConnection connAccess = new OleDbConnection(BuildAccessConnectionString(filePath1));
            connAccess.Open();

            // A four-entry restriction array with all nulls returns every table; for the column
            // query below, the third entry set to the table name limits the columns to that table.
            DataTable dtbl = connAccess.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Tables, new object[] { null, null, null, null });
            foreach (DataRow dr in dtbl.Rows)
            {
                string tbl_name = dr["TABLE_NAME"].ToString();
                // Names are HTML-encoded because the label text is rendered as markup; only the
                // <b> and <br> tags are meant to be literal.
                sSchema += "<b>" + HttpUtility.HtmlEncode(tbl_name) + "</b><br>";

                // 填入这个Table底下的栏位资讯  
                DataTable dtbl_c = connAccess.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Columns, new object[] { null, null, tbl_name, null });
                foreach (DataRow dr_c in dtbl_c.Rows)
                    sSchema += HttpUtility.HtmlEncode(dr_c["COLUMN_NAME"].ToString()) + "<br>";
            }
            this.lblSchema1.Text = sSchema;


            connAccess.Close();

            // The builder is reset so the second file's listing does not repeat the first file's.
            sSchema = "";
            OleDbConnection connAccess2 = new OleDbConnection(BuildAccessConnectionString(filePath2));
            connAccess2.Open();

            DataTable dtbl2 = connAccess2.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Tables, new object[] { null, null, null, null });
            foreach (DataRow dr in dtbl2.Rows)
            {
                string tbl_name = dr["TABLE_NAME"].ToString();
                sSchema += "<b>" + HttpUtility.HtmlEncode(tbl_name) + "</b><br>";

                // 填入这个Table底下的栏位资讯  
                DataTable dtbl_c = connAccess2.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Columns, new object[] { null, null, tbl_name, null });
                foreach (DataRow dr_c in dtbl_c.Rows)
                    sSchema += HttpUtility.HtmlEncode(dr_c["COLUMN_NAME"].ToString()) + "<br>";
            }
            this.lblSchema2.Text = sSchema;


            connAccess2.Close();

            this.dgTableSchema.Visible = false;

        }

        /// <summary>
        /// Reads every row of the Member table in the chosen Access file and writes back each
        /// password after passing it through MD5Decrypt2 and then MD5Encrypt with 16.
        /// </summary>
        private void btnUpdatePassword_Click(object sender, System.EventArgs e)
        {
            string upfile = this.txtUPFile.Text.Trim();

            // 組建存取資料的 connection 類別物件, 這裡使用Access檔案
            OleDbConnection myConnection = new OleDbConnection(BuildAccessConnectionString(upfile));

            // 組建存取資料表的 command 類別物件
            OleDbDataAdapter myCommand = new OleDbDataAdapter("SELECT * FROM [Member]", myConnection);

            // DataSet 是 connectionless data, 類似 Local 端 DB, 因此可先將DB資料放至 DataSet 中
            System.Data.DataSet myDataSet = new System.Data.DataSet();

            // Fill leaves an already opened connection open, so the same connection serves each
            // UPDATE in the loop and is closed only after it.
            myConnection.Open();
            myCommand.Fill(myDataSet, "Members");

            MeltaRoMD5 md5 = new MeltaRoMD5();

            foreach (DataRow dr in myDataSet.Tables[0].Rows)
            {
                string pwd = dr["Password"].ToString();

                // Each row is matched by its trimmed Name, so rows that share a name all receive
                // the value computed for the last one processed.
                OleDbCommand myCommand1 = new OleDbCommand("UPDATE Member SET [Password] = ? WHERE [Name]=?", myConnection);
                // Parameters are added in the same order as the "?" marks, Password first and Name
                // second; swapping the two lines would swap the values bound.
                myCommand1.Parameters.AddWithValue("@Password", md5.MD5Encrypt(md5.MD5Decrypt2(pwd), 16));
                myCommand1.Parameters.AddWithValue("@Name", dr["Name"].ToString().Trim());
                myCommand1.ExecuteNonQuery();
            }

            myConnection.Close();
        }


        /// <summary>
        /// Writes the fixed number 258 into the response.
        /// </summary>
        private void btnCount_Click(object sender, System.EventArgs e)
        {
            int a = 258;

            Response.Write(a.ToString());
        }

        /// <summary>
        /// Loads the XML file named by the "name" request value, with ".xml" appended and mapped
        /// under the site, into a DataSet and writes the row count of its first table.
        /// </summary>
        private void btnGetXml_Click(object sender, System.EventArgs e)
        {
            DataSet ds = new DataSet();

            XmlReaderSettings settings = new XmlReaderSettings();
            // DTDs are skipped and the resolver is null, so no external resource named in the
            // document is fetched while reading.
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.XmlResolver = null;

            using (XmlReader reader = XmlReader.Create(Server.MapPath(Request["name"] + ".xml"), settings))
            {
                ds.ReadXml(reader);
            }

            // If the XML yields no tables, Tables[0] throws rather than writing 0.
            Response.Write(ds.Tables[0].Rows.Count.ToString());
        }

        /// <summary>
        /// Writes the two values from ShoppingCartDB joined by "|".
        /// </summary>
        private void btnTestFolder_Click(object sender, System.EventArgs e)
        {
            ShoppingCartDB cart = new ShoppingCartDB();

            Response.Write(cart.GetShoppingCartId() + "|" + cart.GetTempID());
        }

        /// <summary>
        /// Writes the application base directory into the response on every request, postbacks
        /// included.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            Response.Write(AppDomain.CurrentDomain.BaseDirectory.ToString());

            // BusinessEmail is set only on the first request, not again on postbacks.
            if (!IsPostBack)
            {
                UploadCompleteCartButton1.BusinessEmail = "orders@store.example";
            }
        }

        /// <summary>
        /// Adds one cart item, quantity 1 and amount 100, to UploadCompleteCartButton1 and sets its
        /// Custom value, return link and cancel link.
        /// </summary>
        private void UploadCompleteCartButton1_Click(object sender, System.EventArgs e)
        {
            PayPal.Web.Controls.CartItem item1 = new PayPal.Web.Controls.CartItem();
            item1.ItemName = "OrderNo:" + "11111";
            item1.Option1FieldName = "Member:" + "sampleuser";
            item1.Quantity = 1;
            // float.Parse follows the current culture; "100" has no separator, so it parses as 100
            // under any culture.
            item1.Amount = float.Parse("100");

            this.UploadCompleteCartButton1.CartItems.Add(item1);

            UploadCompleteCartButton1.Custom = "1";

            // Both links are the server name with a path appended and no scheme, for example a
            // host "host" gives "host/OrderComplete.aspx?orderID=1".
            UploadCompleteCartButton1.ReturnUrl = Request.ServerVariables["SERVER_NAME"].ToString() + "/OrderComplete.aspx?orderID=1";
            UploadCompleteCartButton1.CancelPurchaseUrl = Request.ServerVariables["SERVER_NAME"].ToString() + "/Default.aspx";

        }

        protected LinkButton LinkButton1;


        /// <summary>
        /// Cart button control declared in the markup; its Click handler is attached in
        /// InitializeComponent and its item list is filled in UploadCompleteCartButton1_Click.
        /// </summary>
        protected PayPal.Web.Controls.UploadCompleteCartButton UploadCompleteCartButton1;
        protected LinkButton lnktest;

        /// <summary>
        /// Read by btnUploadUsers_Click as the lowest UserID to copy.
        /// </summary>
        protected TextBox txtUserID;
    }
}
