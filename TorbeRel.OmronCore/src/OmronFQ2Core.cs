/*
 * Declares the COM automation surface for a networked sensor wrapper. It has four parts: a
 * dispatch interface of properties and methods that late-bound clients call by DispId, a second
 * dispatch interface for the events those clients can sink, delegate types whose signatures pair
 * with those events, and a plain interface for a view control that takes crosshair updates and can
 * be rebound to an OmronFQ2Control. Control members and event callbacks use separate DispId
 * ranges: 1, 2 and 512 to 664 for the control, and 256 to 259 for the events. Most control methods
 * return an int, and every overloaded get method passes its value slot by ref.
 */
using System;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace TorbeRel.OmronCore
{
  /// <summary>
  /// Signature mirrors OnErrorOccured in IOmronFQ2ControlEvents; keep the two identical so a .NET
  /// handler and a COM sink receive the same argument.
  /// </summary>
  public delegate void ErrorProcedureEventHandler(int errorKind);
  /// <summary>
  /// Parameter list, including the unsigned 64-bit count, matches OnMeasureDataUpdate in the event
  /// interface in order and type; a change here must be repeated there, or the two event paths stop
  /// agreeing.
  /// </summary>
  public delegate void MeasureDataUpdateEventHandler(UInt64 nMeasureCount, int nMarksFound, float posX, float posY, float angle, float correlation);
  public delegate void ProcessStartedEventHandler();
  public delegate void ProcessClosedEventHandler();
  public delegate void RunModeChangeEventHandler(int isInitialChange);
  public delegate void SceneChangeEventHanlder(int isInitialChange);
  public delegate void MeasureDispEventHandler();

  /// <summary>
  /// IDispatch only: clients bind late through GetIDsOfNames and Invoke, so callers resolve each
  /// member by its DispId, not by its position in the declaration. The Guid is the interface
  /// identifier clients register against, and changing it or any DispId breaks callers already
  /// bound to the old values.
  /// </summary>
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [Guid("55977EA7-1D22-4DB1-BEB6-26BB3EDBFA56")]
  [ComVisible(true)]
  public interface IOmronFQ2Control
  {
    /// <summary>
    /// Read-write; DispIds 1 and 2 sit apart from the method range, which starts at 512.
    /// </summary>
    [DispId(1)]
    string IpAddress
    {
       get;
       set;
    }

    /// <summary>
    /// Only a getter is declared, so COM clients cannot set the connection state through this
    /// property.
    /// </summary>
    [DispId(2)]
    bool IsConnected
    {
       get;
    }

    #region Methods
    /// <summary>
    /// Reaches COM callers as a VARIANT; the signature does not fix which concrete object comes
    /// back.
    /// </summary>
    [DispId(512)]
    object getControlInstance();
    [DispId(513)]
    int assignMeasureItem(string itemIdent);
    [DispId(514)]
    int assignPositionItem(string itemIdent);
    [DispId(515)]
    double calculationData(int dataNo);
    [DispId(516)]
    string calculationData2(int dataNo);
    [DispId(517)]
    int calibrationNo();
    [DispId(518)]
    double cameraData(int dataNo);
    [DispId(519)]
    string cameraData2(int dataNo);
    [DispId(520)]
    int changeScene(int sceneNo);
    [DispId(521)]
    int clearError();
    [DispId(522)]
    int clearMeasureData();
    [DispId(523)]
    int clearScene(int sceneNo);
    [DispId(524)]
    int clearTotalData();
    /// <summary>
    /// One of two connect overloads; the one-argument form is at DispId 663. COM dispatch has no
    /// overloading, so each overload needs its own DispId.
    /// </summary>
    [DispId(525)]
    int connect(string sensorIp, string myIp);
    [DispId(526)]
    int copyMeasureItem(int itemNo);
    [DispId(527)]
    int copyPositionItem(int itemNo);
    [DispId(528)]
    int copyScene(int sourceSceneNo, int destinationSceneNo);
    [DispId(529)]
    int deleteMeasureItem(int itemNo);
    [DispId(530)]
    int deletePositionItem(int itemNo);
    [DispId(531)]
    int disconnect();
    [DispId(532)]
    int GetAll(string ioIdent);
    [DispId(533)]
    string getApplicationVersion();
    /// <summary>
    /// These three overloads differ only by the ref type (int, double or string), and each has its
    /// own DispId. The data argument is passed by reference so the callee can write into the
    /// caller's variable, and the int return is separate from it. The same three-type pattern
    /// repeats for the other get and set Data groups below.
    /// </summary>
    [DispId(534)]
    int getCalculationData(int dataNo, ref int data);
    [DispId(535)]
    int getCalculationData(int dataNo, ref double data);
    [DispId(536)]
    int getCalculationData(int dataNo, ref string data);
    [DispId(537)]
    int getCameraData(int dataNo, ref string data);
    [DispId(538)]
    int getCameraData(int dataNo, ref double data);
    [DispId(539)]
    int getCameraData(int dataNo, ref int data);
    [DispId(540)]
    int getErrorCode();
    [DispId(541)]
    int getLinkOutputData(int dataNo, ref string data);
    [DispId(542)]
    int getLinkOutputData(int dataNo, ref int data);
    [DispId(543)]
    int getLinkOutputData(int dataNo, ref double data);
    [DispId(544)]
    int getMeasureItemData(int itemNo, int dataNo, ref double data);
    [DispId(545)]
    int getMeasureItemData(int itemNo, int dataNo, ref int data);
    [DispId(546)]
    int getMeasureItemData(int itemNo, int dataNo, ref string data);
    /// <summary>
    /// figure is a ref array, so the callee may replace the caller's array outright rather than
    /// only fill its elements; read the reference back after the call.
    /// </summary>
    [DispId(547)]
    int getMeasureItemFigure(int itemNo, int figureNo, ref int[] figure);
    [DispId(548)]
    int getMeasureOut();
    [DispId(549)]
    int getNoprotocolOutputData(int dataNo, ref int data);
    [DispId(550)]
    int getNoprotocolOutputData(int dataNo, ref double data);
    [DispId(551)]
    int getNoprotocolOutputData(int dataNo, ref string data);
    [DispId(552)]
    int getParallelData(int dataNo, ref string data);
    [DispId(553)]
    int getParallelData(int dataNo, ref double data);
    [DispId(554)]
    int getParallelData(int dataNo, ref int data);
    [DispId(555)]
    int getParallelJudgeData(int dataNo, ref int data);
    [DispId(556)]
    int getParallelJudgeData(int dataNo, ref double data);
    [DispId(557)]
    int getParallelJudgeData(int dataNo, ref string data);
    [DispId(558)]
    int getPort(string ioIdent, int portKind, int portNo);
    [DispId(559)]
    int getPositionItemData(int itemNo, int dataNo, ref string data);
    [DispId(560)]
    int getPositionItemData(int itemNo, int dataNo, ref int data);
    [DispId(561)]
    int getPositionItemData(int itemNo, int dataNo, ref double data);
    [DispId(562)]
    int getPositionItemFigure(int itemNo, int figureNo, ref int[] figure);
    [DispId(563)]
    int getRetryData(int dataNo, ref double data);
    [DispId(564)]
    int getRetryData(int dataNo, ref string data);
    [DispId(565)]
    int getRetryData(int dataNo, ref int data);
    [DispId(566)]
    int getRunMode();
    [DispId(567)]
    int getSystemData(string dataIdent0, string dataIdent1, ref int data);
    [DispId(568)]
    double getTotalData(int kind);
    [DispId(569)]
    int imageUpdate();
    [DispId(570)]
    int ioMonitorStart();
    [DispId(571)]
    int ioMonitorStop();
    /// <summary>
    /// linkOutputData2 takes the same argument but returns a string. The same pairing of a double
    /// method with a string method suffixed 2 is used for calculation, camera, noprotocol,
    /// parallel, parallel judge, retry and measure and position item data.
    /// </summary>
    [DispId(572)]
    double linkOutputData(int dataNo);
    [DispId(573)]
    string linkOutputData2(int dataNo);
    [DispId(574)]
    int loadBackupData(string fileName);
    [DispId(575)]
    int loadCalibration(int calibrationNo, string fileName);
    [DispId(576)]
    int loadCalibrationGroup(string fileName);
    [DispId(577)]
    int loadDictionary(int dictionaryNo, String fileName);
    [DispId(578)]
    int loadDictionaryGroup(string fileName);
    [DispId(579)]
    int loadScene(int sceneNo, string fileName);
    [DispId(580)]
    int loadSceneGroup(string fileName);
    [DispId(581)]
    int loadSystemData(string fileName);
    [DispId(582)]
    int measure();
    [DispId(583)]
    int measureItemCount();
    [DispId(584)]
    double measureItemData(int itemNo, int dataNo);
    [DispId(585)]
    string measureItemData2(int itemNo, int dataNo);
    [DispId(586)]
    string measureItemIdent(int itemNo);
    [DispId(587)]
    int measureItemJudge(int itemNo);
    [DispId(588)]
    string measureItemTitle(int itemNo);
    [DispId(589)]
    double noprotocolOutputData(int dataNo);
    [DispId(590)]
    string noprotocolOutputData2(int dataNo);
    [DispId(591)]
    double parallelData(int dataNo);
    [DispId(592)]
    string parallelData2(int dataNo);
    [DispId(593)]
    double parallelJudgeData(int dataNo);
    [DispId(594)]
    string parallelJudgeData2(int dataNo);
    [DispId(595)]
    int positionItemCount();
    [DispId(596)]
    double positionItemData(int itemNo, int dataNo);
    [DispId(597)]
    string positionItemData2(int itemNo, int dataNo);
    [DispId(598)]
    string positionItemIdent(int itemNo);
    [DispId(599)]
    int positionItemJudge(int itemNo);
    [DispId(600)]
    string positionItemTitle(int itemNo);
    [DispId(601)]
    int putAll(string ioIdent, int state);
    [DispId(602)]
    int putPort(string ioIdent, int portKind, int portNo, int state);
    [DispId(603)]
    int refreshImageWindow();
    /// <summary>
    /// reMeasure is overloaded by argument kind: an image number here, and a file name at DispId
    /// 605.
    /// </summary>
    [DispId(604)]
    int reMeasure(int preImageNo);
    [DispId(605)]
    int reMeasure(string imagefileName);
    [DispId(606)]
    double retryData(int dataNo);
    [DispId(607)]
    string retryData2(int dataNo);
    [DispId(608)]
    int runOut(string ioIdent, int state);
    [DispId(609)]
    int saveBackupData(string fileName);
    [DispId(610)]
    int saveCalibration(int calibrationNo, string fileName);
    [DispId(611)]
    int saveCalibrationGroup(string fileName);
    [DispId(612)]
    int saveData();
    [DispId(613)]
    int saveDictionary(int dictionaryNo, string fileName);
    [DispId(614)]
    int saveDictionaryGroup(string fileName);
    [DispId(615)]
    int saveImage(int preImageNo, string fileName);
    [DispId(616)]
    int saveLoggingData(string fileName);
    [DispId(617)]
    int saveScene(int sceneNo, string fileName);
    [DispId(618)]
    int saveSceneGroup(string fileName);
    [DispId(619)]
    int saveSystemData(string fileName);
    [DispId(620)]
    int sceneCount();
    [DispId(621)]
    int sceneNo();
    [DispId(622)]
    string sceneTitle(int sceneNo);
    [DispId(623)]
    string sensorName();
    [DispId(624)]
    int setCalculationData(int dataNo, double data);
    [DispId(625)]
    int setCalculationData(int dataNo, int data);
    [DispId(626)]
    int setCalculationData(int dataNo, string data);
    [DispId(627)]
    int setCameraData(int dataNo, int data);
    [DispId(628)]
    int setCameraData(int dataNo, string data);
    [DispId(629)]
    int setCameraData(int dataNo, double data);
    [DispId(630)]
    int setLinkOutputData(int dataNo, int data);
    [DispId(631)]
    int setLinkOutputData(int dataNo, double data);
    [DispId(632)]
    int setLinkOutputData(int dataNo, string data);
    [DispId(633)]
    int setMeasureItemData(int itemNo, int dataNo, int data);
    [DispId(634)]
    int setMeasureItemData(int itemNo, int dataNo, double data);
    [DispId(635)]
    int setMeasureItemData(int itemNo, int dataNo, string data);
    /// <summary>
    /// Takes the array by value, unlike getMeasureItemFigure at DispId 547, so the callee cannot
    /// swap out the caller's array.
    /// </summary>
    [DispId(636)]
    int setMeasureItemFigure(int itemNo, int figureNo, int[] figure);
    [DispId(637)]
    int setMeasureItemTitle(int itemNo, string unitTitle);
    [DispId(638)]
    int setMeasureOut(int mode);
    [DispId(639)]
    int setNoprotocolOutputData(int dataNo, string data);
    [DispId(640)]
    int setNoprotocolOutputData(int dataNo, double data);
    [DispId(641)]
    int setNoprotocolOutputData(int dataNo, int data);
    [DispId(642)]
    int setParallelData(int dataNo, double data);
    [DispId(643)]
    int setParallelData(int dataNo, int data);
    [DispId(644)]
    int setParallelData(int dataNo, string data);
    [DispId(645)]
    int setParallelJudgeData(int dataNo, string data);
    [DispId(646)]
    int setParallelJudgeData(int dataNo, double data);
    [DispId(647)]
    int setParallelJudgeData(int dataNo, int data);
    [DispId(648)]
    int setPositionItemData(int itemNo, int dataNo, double data);
    [DispId(649)]
    int setPositionItemData(int itemNo, int dataNo, string data);
    [DispId(650)]
    int setPositionItemData(int itemNo, int dataNo, int data);
    [DispId(651)]
    int setPositionItemFigure(int itemNo, int figureNo, int[] figure);
    [DispId(652)]
    int setPositionItemTitle(int itemNo, string unitTitle);
    [DispId(653)]
    int setRetryData(int dataNo, double data);
    [DispId(654)]
    int setRetryData(int dataNo, string data);
    [DispId(655)]
    int setRetryData(int dataNo, int data);
    [DispId(656)]
    int setRunMode(int mode);
    [DispId(657)]
    int setSceneTitle(int sceneNo, string sceneTitle);
    [DispId(658)]
    int setSensorName(string name);
    [DispId(659)]
    int setSystemData(string dataIdent0, string dataIdent1, int data);
    [DispId(660)]
    int systemReset();
    [DispId(661)]
    int teachMeasureItem(int itemNo);
    [DispId(662)]
    int teachPositionItem(int itemNo);
    [DispId(663)]
    int connect(string sensorIp);
    /// <summary>
    /// The only member that returns void, so COM callers get no return value back from it.
    /// </summary>
    [DispId(664)]
    void setLogDirectory(string path);
    #endregion
  }

  /// <summary>
  /// Event interface: a client's sink implements these methods rather than calling them. Its
  /// DispIds 256 to 259 must stay stable for sinks already bound to them.
  /// </summary>
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [Guid("1AE9DCF5-4973-47C6-B7E3-F6440B9D38CC")]
  [ComVisible(true)]
  public interface IOmronFQ2ControlEvents
  {
    #region Events
    [DispId(256)]
    void OnProcessStarted();

    [DispId(257)]
    void OnProcessClosed();

    [DispId(258)]
    void OnErrorOccured(int errorKind);

    /// <summary>
    /// Arguments come in the same order and types as MeasureDataUpdateEventHandler, starting with
    /// an unsigned 64-bit count.
    /// </summary>
    [DispId(259)]
    void OnMeasureDataUpdate(UInt64 nMeasureCount, int nMarksFound, float posX, float posY, float angle, float correlation);
    #endregion
  }

  /// <summary>
  /// Carries no COM attributes or DispIds, so this is a plain .NET contract for a view control
  /// rather than part of the automation surface.
  /// </summary>
  public interface IOmronViewControl
  {
    void SetCrossHairsMode(int mode);
    /// <summary>
    /// x, y and angle are floats like posX, posY and angle in the measure-update event, so those
    /// values can be passed on without conversion. measurementValid lets the view tell a valid
    /// position from one that is not.
    /// </summary>
    void SetCrossHairsPosition(bool measurementValid, float x, float y, float angle);
    /// <summary>
    /// Takes the concrete OmronFQ2Control class rather than IOmronFQ2Control, so callers must
    /// supply that class and not just any implementation of the COM interface.
    /// </summary>
    void ReconnectToCoreRA(OmronFQ2Control coreControl);
  }
}
