using UnityEngine;

/// <summary>
/// Скрипт отвечает за поворот камеры и движение игрока.
/// </summary> 
public class GUI_Joystick: MonoBehaviour
{
    /// <summary>
    /// Размеры джойстиков в зависимости от разрешения экрана.
    /// </summary>
    [System.Serializable]
    public class JoystickResolution
    {
        /// <summary>
        /// Центр джойстика.
        /// </summary>
        public Texture2D joystickCenterBox;
        /// <summary>
        /// Стрелки джойстика.
        /// </summary>
        public Texture2D joystickRows;
        /// <summary>
        /// Минимальная ширина экана для активации данного разрешения.
        /// </summary>
        public float minHorizontalLenght;
        /// <summary>
        /// Максимальная ширина экана для активации данного разрешения.
        /// </summary>
        public float maxHorizontalLenght;
        /// <summary>
        /// Ширина кнопки для возможности напралвения роботана камеру.
        /// </summary>
        public float rowRotateWidth = 60;
        /// <summary>
        /// Высота кнопки для возможности напралвения роботана камеру.
        /// </summary>
        public float rowRotateHeight = 80;
        /// <summary>
        /// Отступ дэфолтной позиции расположения джойстиков от низа экрана.
        /// </summary>
        public float buttomIndent;
        /// <summary>
        /// Отступ дэфолтной позиции расположения джойстиков от правого края экрана.
        /// </summary>
        public float rightIndent;
        /// <summary>
        /// Признак активации данного разрешения.
        /// </summary>
        public bool isActive;
    }
    /// <summary>
    /// Разрешения джойстков.
    /// </summary>
    public JoystickResolution[] joystickResolutions;
    /// <summary>
    /// Признак того, что джойстики будут загружены в игру и останутся неактивными, пока они не будут 
    /// включены. Воизбежания частого "дёрганья" кнопки при нажатии, если нужно подключать и отключать 
    /// джойстики. При флаге false - джойстики будут подключаться и отключаться.
    /// </summary>
    public bool alwaysStarting;
    /// <summary>
    /// Признак того, что кнопку мыши двигают.
    /// </summary>
    bool isMouseWasDown;
    /// <summary>
    /// Признак того, что была нажата кнопка мыши.
    /// </summary>
    bool isMouseWasUp;
    /// <summary>
    /// Отступ по оси X центра джойстика движения.
    /// </summary>
    float deltaX;
    /// <summary>
    /// Отступ по оси Y центра джойстика движения.
    /// </summary>
    float deltaY;
    /// <summary>
    /// Угол поворота камеры
    /// </summary>
    float turnLeftOrRight;
    /// <summary>
    /// Расстояние, на которое нужно сместить камеру вперёд.
    /// </summary>
    float getForwardOrBack;
    /// <summary>
    /// Позиция курсора в левом верхнем углу.
    /// </summary>
    float areaPointLeftArea;
    /// <summary>
    /// Позиция курсора в правом верхнем углу.
    /// </summary>
    float areaPointUpperArea;
    /// <summary>
    /// Позиция курсора.
    /// </summary>
    Vector2 mousePos;
    /// <summary>
    /// Позици касания в том месте, где располагается джойстик перемещения.
    /// </summary>
    Vector2 joystickTouchPos;
    /// <summary>
    /// Позиция касания камеры.
    /// </summary>
    Vector2 cameraTouchPos;
    /// <summary>
    /// Вращение по оси Y.
    /// </summary>
    float rotationY;
    /// <summary>
    /// Скорость вращения по горизонтали.
    /// </summary>
    public float joystickHorizontalSpeed = 60;
    /// <summary>
    /// Скорость вращения по вертикали.
    /// </summary>
    public float joystickVerticalSpeed = 30;
    /// <summary>
    /// Центр джойстика.
    /// </summary>
    [HideInInspector]
    public Vector2 joystickCenter;
    /// <summary>
    /// Прямоугольник дэфолтного центра ДЖОЙСТИКА ДВИЖЕНИЯ.
    /// </summary>
    [HideInInspector]
    public Rect joystickRect;
    /// <summary>
    /// Прямоугольник джойстика для движения ВПЕРЁД И НАЗАД.
    /// </summary>
    [HideInInspector]
    public Rect joystickRect2;
    /// <summary>
    /// Прямоугольник для определения касаний внутри джойстика для возможности движения 
    /// ВПЕРЁД И НАЗАД.
    /// </summary>
    [HideInInspector]
    public Rect joystickRect3;
    /// <summary>
    /// Расширенный прямоугольник джойстика для определения касаний вокруг него.
    /// </summary>
    [HideInInspector]
    public Rect joystickRect4;
    /// <summary>
    /// Прямоугольник слева для поворота робота 
    /// </summary>
    [HideInInspector]
    public Rect leftRowRotate;
    /// <summary>
    /// Прямоугольник справа для поворота робота 
    /// </summary>
    [HideInInspector]
    public Rect rightRowRotate;
    /// <summary>
    /// ТРАНСФОРМ РОБОТА.
    /// </summary>
    public Transform FPC_transform;
    /// <summary>
    /// ТРАНСФОРМ КАМЕРЫ.
    /// </summary>
    public Transform mainCamera_transform;
    /// <summary>
    /// Признак того, что ось Y не управляется.
    /// </summary>
    public bool yLocked;
    /// <summary>
    /// Текстура центра джойстика.
    /// </summary>
    [HideInInspector]
    public Texture2D joystickIcon;
    /// <summary>
    /// Текстура стрелок джойстика.
    /// </summary>
    [HideInInspector]
    public Texture2D joystickIcon2;
    /// <summary>
    /// Отступ джойстиков снизу.
    /// </summary>
    public float buttomIndent;
    /// <summary>
    /// Отступ джойстиков справа.
    /// </summary>
    public float rightIndent;
    /// <summary>
    /// Отступы для определения касаний перемещения джойстика.
    /// </summary>
    [HideInInspector]
    public Rect margineTocuhRect;
    /// <summary>
    /// Расширение области касания вокруг джойстика.
    /// </summary>
    [HideInInspector]
    public Rect attractionRect;
    /// <summary>
    /// Смещение центра для направления влево или вправо.
    /// </summary>
    public float rowRotateCenterIdent;
    /// <summary>
    /// Set in both Awake and Start, so with several instances the last one to run holds it.
    /// </summary>
    public static GUI_Joystick joystick;
    /// <summary>
    /// Слой, из которого нужно отображать события.
    /// </summary>
    public int touchLayer;
    /// <summary>
    /// Область контрола
    /// </summary>
    public Rect touchRect;
    /// <summary>
    /// Признак того, что установлен режим 3D модели.
    /// </summary>
    bool userManipulation3DMode = false;
    /// <summary>
    /// Признак того, что нажато направление роборта или смещение ЛЕВО ИЛИ ВПРАВО.
    /// </summary>
    bool rowRotate;
    /// <summary>
    /// Палец указателя для вращения робота по горизонтали.
    /// </summary>
    int fingerIdrowRotate;
    /// <summary>
    /// Палец указателя для перемещения джойстика.
    /// </summary>
    int fingerIdJoystick;
    /// <summary>
    /// Эмулированное касание.
    /// </summary>
    struct EmulTouch
    {
        /// <summary>
        /// ФАЗА НАЖАТИЯ.
        /// </summary>
        public TouchPhase phase;
        /// <summary>
        /// ПОЗИЦИЯ НАЖАТИЯ.
        /// </summary>
        public Vector3 position;
        /// <summary>
        /// ДЕЛЬТА НАЖАТИЯ.
        /// </summary>
        public Vector2 deltaPosition;
    }
    /// <summary>
    /// Эмулирование нажатий.
    /// </summary>
    EmulTouch emulTouch;
    /// <summary>
    /// Нажат курсор мыши одной кнопкой - симмитирует нажатие одним пальцем.
    /// </summary>
    bool mouseOrTouchPressing;
    /// <summary>
    /// Обновление области касания.
    /// </summary>
    void UpdateToucheZone()
    {
        // The registered touch zone is always the arrows rectangle. enabled is passed along, so
        // every toggle of enabled must come back through here.
        touchRect = joystickRect2;
        Controllers.UpdateSpecialRectangles(touchLayer, enabled, touchRect);
    }
    /// <summary>
    /// Событие касания.
    /// </summary>
    /// <param name="touches">Массив касаний.</param>
    public void OnTouchElement(Touch[] touches)
    {
        // While disabled, touches are ignored and no state changes.
        if (!enabled)
        {
            return;
        }
        foreach (Touch t in touches)
        {
            int tfingerId = t.fingerId;
            Vector2 tpos = t.position;
            // Touch positions start at the bottom-left corner, while GUI rects start at the
            // top-left. With Screen.height 1080, a touch at y 100 becomes 980.
            tpos.y = Screen.height - tpos.y;
            // The zones are tested in this order, and only the first match handles a touch. The
            // arrows come first, then the knob, then rect3 (rect2 shrunk by margins), rect2, and
            // rect4 (rect2 grown by attractionRect).
            if (rightRowRotate.Contains(tpos))
            {
                switch (t.phase)
                {
                    case TouchPhase.Began: // нажатие
                        if (!rowRotate)
                        {
                            rowRotate = true;
                            // Only the first finger that presses an arrow owns rotation. A second
                            // finger on an arrow is ignored on Began and turns the camera when it
                            // moves.
                            fingerIdrowRotate = t.fingerId;
                            // The turn is applied once per call with no frame-time scaling, so the
                            // turn rate follows the frame rate.
                            RotateAroundX(joystickHorizontalSpeed * 7);
                        }
                        break;
                    case TouchPhase.Moved: // отрисовка движения
                        // The joystick finger is checked first, so dragging the knob over an arrow
                        // keeps steering rather than turning.
                        if (joystickTouched && tfingerId == fingerIdJoystick)
                        {
                            MoveJoystick(tpos);
                        }
                        else if (rowRotate && tfingerId == fingerIdrowRotate)
                        {
                            RotateAroundX(joystickHorizontalSpeed * 7);
                        }
                        else
                        {
                            RotateCamera(t.deltaPosition);
                        }
                        break;
                    case TouchPhase.Stationary:
                        if (joystickTouched && tfingerId == fingerIdJoystick)
                        {
                            MoveJoystick(tpos);
                        }
                        else if (rowRotate && tfingerId == fingerIdrowRotate)
                        {
                            RotateAroundX(joystickHorizontalSpeed * 7);
                        }
                        else
                        {
                            RotateCamera(t.deltaPosition);
                        }

                        break;
                    case TouchPhase.Ended:  // нажатие закончено
                        if (joystickTouched && tfingerId == fingerIdJoystick)
                        {
                            // Releasing over an arrow frees whichever control that finger owned.
                            ResetJoystickController();
                        }
                        else if (rowRotate && tfingerId == fingerIdrowRotate)
                        {
                            rowRotate = false;
                            fingerIdrowRotate = -1;
                        }
                        break;
                }
            }
            else if (leftRowRotate.Contains(tpos))
            {
                switch (t.phase)
                {
                    case TouchPhase.Began: // нажатие
                        if (!rowRotate)
                        {
                            rowRotate = true;
                            fingerIdrowRotate = t.fingerId;
                            // The left arrow uses the same logic as the right one with a negated
                            // angle.
                            RotateAroundX(-joystickHorizontalSpeed * 7);
                        }
                        break;
                    case TouchPhase.Moved: // отрисовка движения 
                        if (joystickTouched && tfingerId == fingerIdJoystick)
                        {
                            MoveJoystick(tpos);
                        }
                        else if (rowRotate && tfingerId == fingerIdrowRotate)
                        {
                            RotateAroundX(-joystickHorizontalSpeed * 7);
                        }
                        else
                        {
                            RotateCamera(t.deltaPosition);
                        }
                        break;
                    case TouchPhase.Stationary:
                        if (joystickTouched && tfingerId == fingerIdJoystick)
                        {
                            MoveJoystick(tpos);
                        }
                        else if (rowRotate && tfingerId == fingerIdrowRotate)
                        {
                            RotateAroundX(-joystickHorizontalSpeed * 7);
                        }
                        else
                        {
                            RotateCamera(t.deltaPosition);
                        }

                        break;
                    case TouchPhase.Ended:  // нажатие закончено
                        if (joystickTouched && tfingerId == fingerIdJoystick)
                        {
                            ResetJoystickController();
                        }
                        else if (rowRotate && tfingerId == fingerIdrowRotate)
                        {
                            rowRotate = false;
                            fingerIdrowRotate = -1;
                        }
                        break;
                }
            }
            else if (joystickRect.Contains(tpos))
            {
                switch (t.phase)
                {
                    case TouchPhase.Began: // нажатие
                        // A drag can start only inside the knob rectangle. The other joystick
                        // zones only continue a drag already owned by fingerIdJoystick.
                        if (!joystickTouched)
                        {
                            fingerIdJoystick = t.fingerId;
                            // Stores the grab point relative to the knob's resting left/top edge,
                            // so the knob does not jump under the finger. Example: centre x 1800,
                            // icon width 100, touch at x 1820: deltaX = 70. A later touch at 1850
                            // puts rect.x at 1780.
                            deltaX = tpos.x - joystickCenter.x + joystickIcon.width / 2f;
                            deltaY = tpos.y - joystickCenter.y + joystickIcon.height / 2f;
                            joystickTouched = true;
                        }
                        break;
                    case TouchPhase.Moved: // отрисовка движения 
                        if (joystickTouched && tfingerId == fingerIdJoystick)
                        {
                            MoveJoystick(tpos);
                        }
                        break;
                    case TouchPhase.Stationary:
                        if (joystickTouched && tfingerId == fingerIdJoystick)
                        {
                            MoveJoystick(tpos);
                        }
                        break;
                    case TouchPhase.Ended:  // нажатие закончено
                        if (joystickTouched && tfingerId == fingerIdJoystick)
                        {
                            ResetJoystickController();
                        }
                        break;
                }
            }
            else if (joystickRect3.Contains(tpos))
            {
                switch (t.phase)
                {
                    // Fingers that leave all zones are not seen here, including their Ended phase.
                    // OnNoTouches then clears the state.
                    case TouchPhase.Moved: // отрисовка движения 
                        if (joystickTouched && tfingerId == fingerIdJoystick)
                        {
                            MoveJoystick(tpos);
                        }
                        break;
                    case TouchPhase.Stationary:
                        if (joystickTouched && tfingerId == fingerIdJoystick)
                        {
                            MoveJoystick(tpos);
                        }
                        break;
                    case TouchPhase.Ended:  // нажатие закончено
                        if (joystickTouched && tfingerId == fingerIdJoystick)
                        {
                            ResetJoystickController();
                        }
                        break;
                }
            }
            else if (joystickRect2.Contains(tpos))
            {
                switch (t.phase)
                {
                    case TouchPhase.Moved: // отрисовка движения 
                        if (joystickTouched && tfingerId == fingerIdJoystick)
                        {
                            MoveJoystick(tpos);
                        }
                        break;
                    case TouchPhase.Stationary:
                        if (joystickTouched && tfingerId == fingerIdJoystick)
                        {
                            MoveJoystick(tpos);
                        }
                        break;
                    case TouchPhase.Ended:  // нажатие закончено
                        if (joystickTouched && tfingerId == fingerIdJoystick)
                        {
                            ResetJoystickController();
                        }
                        break;
                }
            }
            else if (joystickRect4.Contains(tpos))
            {
                switch (t.phase)
                {
                    case TouchPhase.Moved: // отрисовка движения 
                        if (joystickTouched && tfingerId == fingerIdJoystick)
                        {
                            MoveJoystick(tpos);
                        }
                        break;
                    case TouchPhase.Stationary:
                        if (joystickTouched && tfingerId == fingerIdJoystick)
                        {
                            MoveJoystick(tpos);
                        }
                        break;
                    case TouchPhase.Ended:  // нажатие закончено
                        if (joystickTouched && tfingerId == fingerIdJoystick)
                        {
                            ResetJoystickController();
                        }
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Событие когда нет касаний.
    /// </summary>
    public void OnNoTouches()
    {
        // Clears knob and rotation ownership once no finger is down.
        if (!enabled)
        {
            return;
        }
        ResetJoystickController();
        fingerIdJoystick = -1;
        rowRotate = false;
        fingerIdrowRotate = -1;
    }
    /// <summary>
    /// OnEnable and OnDisable keep the registered zone in step with enabled.
    /// </summary>
    void OnEnable()
    {
        UpdateToucheZone();
    }
    void OnDisable()
    {
        UpdateToucheZone();
    }
    /// <summary>
    /// Событие установки режима 3D модели.
    /// </summary>
    /// <param name="userModeInput">Режим ввода пользователя.</param>
    public void OnSetUserManipulation3DModel(UserModeInput userModeInput)
    {
        // Any mode other than None counts as 3D model mode.
        bool is3DModelMode = !(userModeInput == UserModeInput.None);
        // Leaving 3D mode re-enables only if entering it left this disabled. Setting enabled fires
        // OnEnable or OnDisable, which re-register the zone.
        if (enabled && is3DModelMode)
        {
            enabled = false;
        }
        else if (userManipulation3DMode && !enabled && !is3DModelMode)
        {
            enabled = true;
        }
        userManipulation3DMode = is3DModelMode;
    }
    /// <summary>
    /// Событие нажатия кнопки с возможностью смены контроллеров или смены режимов контроллеров.
    /// </summary>
    /// <param name="state">Признак.</param>
    public void OnChangeStateControllers(bool state)
    {
    }
    /// <summary>
    /// Режим работы с контроллерами.
    /// </summary>
    ControllersScreenMode controllersMode;
    /// <summary>
    /// Событие смены контроллера.
    /// </summary>
    public void OnChangeInput(ControllersScreenMode controllersMode)
    {
        // The mode is stored for Update and Start. Touch modes do no per-frame work here; their
        // input arrives through OnTouchElement.
        this.controllersMode = controllersMode;
        switch (controllersMode)
        {
            case ControllersScreenMode.MouseCursorAndKeyBoard:
                // Update only runs while enabled, so with alwaysStarting false, mouse input is not
                // processed at all.
                enabled = alwaysStarting;
                break;
            case ControllersScreenMode.OneTouch:
                enabled = true;
                break;
            case ControllersScreenMode.MultiTouch:
                enabled = true;
                break;
            // None leaves enabled as it was.
            case ControllersScreenMode.None:
            default:
                //  do nothing
                break;
        }
    }
    /// <summary>
    /// Событие установки позиций джойстиков по умолчанию.
    /// </summary>
    public void OnSetDefaultPosition()
    {
        // Clear every flag first, so that at most one resolution ends up marked active.
        foreach (JoystickResolution joystick in joystickResolutions)
        {
            joystick.isActive = false;
        }
        foreach (JoystickResolution joystick in joystickResolutions)
        {
            // Both range ends are inclusive, and the first match wins because of the break. If no
            // entry covers Screen.width, nothing is set. At Start, joystickIcon then stays null
            // and ResetJoystickController throws on its width.
            if (Screen.width >= joystick.minHorizontalLenght && Screen.width <= joystick.maxHorizontalLenght)
            {
                joystick.isActive = true;

                joystickIcon = joystick.joystickCenterBox;
                joystickIcon2 = joystick.joystickRows;

                buttomIndent = joystick.buttomIndent;
                rightIndent = joystick.rightIndent;

                // The indents place the knob's top-left corner, so each indent must be at least
                // the icon size to stay on screen. Example: 1920x1080, indents 200, icon 100x100
                // gives (1720, 880, 100, 100) and centre (1770, 930).
                joystickRect = new Rect(Screen.width - rightIndent, Screen.height - buttomIndent,
                    joystickIcon.width, joystickIcon.height);

                joystickCenter = new Vector2(joystickRect.x + joystickRect.width / 2, joystickRect.y + joystickRect.height / 2);

                // The arrows texture is centred on the same point. A 200x200 texture gives (1670,
                // 830, 200, 200).
                joystickRect2 = new Rect(joystickCenter.x - joystickIcon2.width / 2f, joystickCenter.y - joystickIcon2.height / 2f,
                    joystickIcon2.width, joystickIcon2.height);

                // этот прямоугольник нужен для определения области касания при перемещении джойстика
                joystickRect3 = new Rect(joystickRect2.x + margineTocuhRect.x, joystickRect2.y + margineTocuhRect.y,
                    joystickRect2.width - margineTocuhRect.width, joystickRect2.height - margineTocuhRect.height);

                // x and y move the edges out left and up, while width and height are added. Equal
                // growth on both sides needs width = 2·x. Example: (20, 20, 40, 40) gives (1650,
                // 810, 240, 240).
                joystickRect4 = new Rect(joystickRect2.x - attractionRect.x, joystickRect2.y - attractionRect.y,
                    joystickRect2.width + attractionRect.width, joystickRect2.height + attractionRect.height);

                // Both arrow buttons are centred vertically on the joystick centre.
                float rowRotateY = joystickCenter.y - joystick.rowRotateHeight / 2;

                // The left arrow sits at rect3's left edge, pushed outward by
                // rowRotateCenterIdent. The right arrow mirrors it at rect3's right edge.
                leftRowRotate = new Rect(joystickRect3.x - rowRotateCenterIdent, rowRotateY,
                    joystick.rowRotateWidth, joystick.rowRotateHeight);

                rightRowRotate = new Rect(joystickRect3.x + joystickRect3.width - joystick.rowRotateWidth + rowRotateCenterIdent, rowRotateY,
                    joystick.rowRotateWidth, joystick.rowRotateHeight);

                // rect2 changed, so the touch zone is registered again.
                UpdateToucheZone();

                break;
            }
        }
    }
    /// <summary>
    /// Событие задания блокирования осевого перемещения.
    /// </summary>
    /// <param name="state">Признак.</param>
    public void OnSetLockY(bool state)
    {
        yLocked = state;
    }
    /// <summary>
    /// Событие вызова окна выхода из игры.
    /// </summary>
    /// <param name="state">Признак.</param>
    public void OnShowHideExitDialog(bool state)
    {
        // These dialog handlers all share enabled. Closing any one of them re-enables the
        // joystick, even if another still asked for it to be off.
        enabled = !state;
        UpdateToucheZone();
    }
    /// <summary>
    /// Событие вызова окна для покупки игры.
    /// </summary>
    /// <param name="state">Признак.</param>
    public void OnSetShowHideDonateDialog(bool state)
    {
        enabled = !state;
        UpdateToucheZone();
    }
    /// <summary>
    /// Событие вызова окна для загрузки в IMAGE AVATAR.
    /// </summary>
    /// <param name="state">Признак.</param>
    public void OnSetShowFBXImporterBrowser(bool state)
    {
        enabled = !state;
        UpdateToucheZone();
    }
    /// <summary>
    /// Событие включения акселерометра.
    /// </summary>
    /// <param name="state">Признак.</param>
    public void OnSetAccelerometer(bool state)
    {
        enabled = !state;
        UpdateToucheZone();
    }
    /// <summary>
    /// Событие запуска анимированной камеры.
    /// </summary>
    /// <param name="state"></param>
    public void OnSetAnimateCamera(bool state)
    {
        enabled = !state;
        UpdateToucheZone();
    }
    /// <summary>
    /// Событие сброса джойстика управления в дэфолтную позицию.
    /// </summary>
    public void ResetJoystickController()
    {
        // Snaps the knob back to its resting place, computed from the current screen size and
        // indents, and stops motor input if a motor exists. Needs joystickIcon to be set.
        fingerIdJoystick = -1;
        joystickTouched = false;
        if (ArcCharacterMotor.arcCharacterMotor != null)
        {
            ArcCharacterMotor.arcCharacterMotor.inputMoveDirection = Vector3.zero;
        }

        joystickRect = new Rect(Screen.width - rightIndent, Screen.height - buttomIndent,
                    joystickIcon.width, joystickIcon.height);
    }
    /// <summary>
    /// Признак того, что джойстик нажат.
    /// </summary>
    bool joystickTouched = true;//контрол касания присутствует всегда
    /// <summary>
    /// Событие обновления - вычисление и проверка заданной поверхности. Пошаговые события класса.
    /// </summary>
    void Update()
    {
        // Update only runs while the component is enabled, so mouse emulation stops while it is
        // disabled.
        switch (controllersMode)
        {
            case ControllersScreenMode.MouseCursorAndKeyBoard:
                UpdateMouseCursorAndKeyBoard();
                break;
            case ControllersScreenMode.MultiTouch:
                break;
            case ControllersScreenMode.OneTouch:
                break;
            case ControllersScreenMode.None:
                break;
        }
    }
    /// <summary>
    /// Событие обновления графики. Нарисовать джойстики.
    /// </summary>
    void OnGUI()
    {
        // The arrows are drawn after the knob, so they cover it where the two overlap.
        GUI.DrawTexture(joystickRect, joystickIcon);
        GUI.DrawTexture(joystickRect2, joystickIcon2);
    }
    void Awake()
    {
        // Set early so other scripts can reach the instance in their own Start.
        joystick = this;
    }
    /// <summary>
    /// Событие запуска скрипта - загрузка робота, контроллера и камеры.
    /// </summary>
    void Start()
    {
        joystick = this;
        // Must come before ResetJoystickController, which reads joystickIcon and the indents set
        // here.
        OnSetDefaultPosition();
        ResetJoystickController();
        // A zeroed EmulTouch has phase Began, the first TouchPhase value. Setting Ended keeps an
        // idle mouse from being read as a press. This runs only if mouse mode is already set when
        // Start runs.
        switch (controllersMode)
        {
            case ControllersScreenMode.MouseCursorAndKeyBoard:
                emulTouch = new EmulTouch();
                emulTouch.phase = TouchPhase.Ended;
                break;
            case ControllersScreenMode.MultiTouch:
                break;
            case ControllersScreenMode.OneTouch:
                break;
            case ControllersScreenMode.None:
                break;
        }
    }
    /// <summary>
    /// Событие обновления курсора мыши и клавиатуры.
    /// </summary>
    void UpdateMouseCursorAndKeyBoard()
    {
        Vector3 tpos = Input.mousePosition;
        // Flipped to GUI coordinates, like the touch path.
        tpos.y = Screen.height - tpos.y;
        // если одно нажатие при использовании симуляции нажатия в одной точке и нет других нажатий
        if (Input.GetMouseButtonDown(0) && !mouseOrTouchPressing)
        {
            emulTouch.phase = TouchPhase.Began;
            emulTouch.position = tpos;
            mouseOrTouchPressing = true;
        }
        else if (mouseOrTouchPressing)
        {
            if (Input.GetMouseButtonUp(0))
            {
                emulTouch.phase = TouchPhase.Ended;
                mouseOrTouchPressing = false;
            }
            else if (emulTouch.position == tpos)
            {
                emulTouch.phase = TouchPhase.Stationary;
                emulTouch.deltaPosition = Vector2.zero;
            }
            else
            {
                emulTouch.phase = TouchPhase.Moved;
                // The delta is in GUI coordinates. From (100, 200) to (110, 195) gives (10, -5).
                emulTouch.deltaPosition = tpos - emulTouch.position;
                emulTouch.position = tpos;
            }
        }
        // The emulated touch has a single pointer and no finger ids, so an active knob drag always
        // takes priority over rotation.
        if (rightRowRotate.Contains(tpos))
        {
            switch (emulTouch.phase)
            {
                case TouchPhase.Began: // нажатие
                    if (!rowRotate)
                    {
                        rowRotate = true;
                        // The mouse path turns by speed times 10, against 7 for touch.
                        RotateAroundX(joystickHorizontalSpeed * 10);
                    }
                    break;
                case TouchPhase.Moved: // отрисовка движения
                    if (joystickTouched)
                    {
                        MoveJoystick(emulTouch.position);
                    }
                    else if (rowRotate)
                    {
                        RotateAroundX(joystickHorizontalSpeed * 10);
                    }
                    else
                    {
                        RotateCamera(emulTouch.deltaPosition);
                    }
                    break;
                case TouchPhase.Stationary:
                    if (joystickTouched)
                    {
                        MoveJoystick(emulTouch.position);
                    }
                    else if (rowRotate)
                    {
                        RotateAroundX(joystickHorizontalSpeed * 10);
                    }
                    else
                    {
                        // In Stationary the delta was just set to zero, so this call turns nothing
                        // whatever the factor.
                        RotateCamera(emulTouch.deltaPosition * 10);
                    }
                    break;
                case TouchPhase.Ended:  // нажатие закончено
                    if (joystickTouched)
                    {
                        ResetJoystickController();
                    }
                    else if (rowRotate)
                    {
                        rowRotate = false;
                    }
                    break;
            }
        }
        else if (leftRowRotate.Contains(tpos))
        {
            switch (emulTouch.phase)
            {
                case TouchPhase.Began: // нажатие
                    if (!rowRotate)
                    {
                        rowRotate = true;
                        RotateAroundX(-joystickHorizontalSpeed * 10);
                    }
                    break;
                case TouchPhase.Moved: // отрисовка движения 
                    if (joystickTouched)
                    {
                        MoveJoystick(emulTouch.position);
                    }
                    else if (rowRotate)
                    {
                        RotateAroundX(-joystickHorizontalSpeed * 10);

                    }
                    else
                    {
                        RotateCamera(emulTouch.deltaPosition);
                    }
                    break;
                case TouchPhase.Stationary:
                    if (joystickTouched)
                    {
                        MoveJoystick(emulTouch.position);
                    }
                    else if (rowRotate)
                    {
                        RotateAroundX(-joystickHorizontalSpeed * 10);

                    }
                    else
                    {
                        RotateCamera(emulTouch.deltaPosition);
                    }
                    break;
                case TouchPhase.Ended:  // нажатие закончено
                    if (joystickTouched)
                    {
                        ResetJoystickController();
                    }
                    else if (rowRotate)
                    {
                        rowRotate = false;
                    }
                    break;
            }
        }
        else if (joystickRect.Contains(tpos))
        {
            switch (emulTouch.phase)
            {
                case TouchPhase.Began: // нажатие
                    if (!joystickTouched)
                    {
                        // The mouse path has no finger id to record; joystickTouched alone marks
                        // the drag.
                        deltaX = emulTouch.position.x - joystickCenter.x + joystickIcon.width / 2f;
                        deltaY = emulTouch.position.y - joystickCenter.y + joystickIcon.height / 2f;
                        joystickTouched = true;
                    }
                    break;
                case TouchPhase.Moved: // отрисовка движения 
                    // Moving across the knob without dragging it turns the camera instead.
                    if (joystickTouched)
                    {
                        MoveJoystick(emulTouch.position);
                    }
                    else
                    {
                        RotateCamera(emulTouch.deltaPosition);
                    }
                    break;
                case TouchPhase.Stationary:
                    if (joystickTouched)
                    {
                        MoveJoystick(emulTouch.position);
                    }
                    break;
                case TouchPhase.Ended:  // нажатие закончено
                    if (joystickTouched)
                    {
                        ResetJoystickController();
                    }
                    break;
            }
        }
        else if (joystickRect3.Contains(tpos))
        {
            switch (emulTouch.phase)
            {
                case TouchPhase.Moved: // отрисовка движения 
                    if (joystickTouched)
                    {
                        MoveJoystick(emulTouch.position);
                    }
                    else
                    {
                        RotateCamera(emulTouch.deltaPosition);
                    }
                    break;
                case TouchPhase.Stationary:
                    if (joystickTouched)
                    {
                        MoveJoystick(emulTouch.position);
                    }
                    break;
                case TouchPhase.Ended:  // нажатие закончено
                    if (joystickTouched)
                    {
                        ResetJoystickController();
                    }
                    break;
            }
        }
        else if (joystickRect2.Contains(tpos))
        {
            switch (emulTouch.phase)
            {
                case TouchPhase.Began: // нажатие
                    break;
                case TouchPhase.Moved: // отрисовка движения 
                    if (joystickTouched)
                    {
                        MoveJoystick(emulTouch.position);
                    }
                    else
                    {
                        RotateCamera(emulTouch.deltaPosition);
                    }
                    break;
                case TouchPhase.Stationary:
                    if (joystickTouched)
                    {
                        MoveJoystick(emulTouch.position);
                    }
                    break;
                case TouchPhase.Ended:  // нажатие закончено
                    if (joystickTouched)
                    {
                        ResetJoystickController();
                    }
                    break;
            }
        }
        else if (joystickRect4.Contains(tpos))
        {
            switch (emulTouch.phase)
            {
                case TouchPhase.Moved: // отрисовка движения 
                    if (joystickTouched)
                    {
                        MoveJoystick(emulTouch.position);
                    }
                    else
                    {
                        RotateCamera(emulTouch.deltaPosition);
                    }
                    break;
                case TouchPhase.Stationary:
                    if (joystickTouched)
                    {
                        MoveJoystick(emulTouch.position);
                    }
                    break;
                case TouchPhase.Ended:  // нажатие закончено
                    if (joystickTouched)
                    {
                        ResetJoystickController();
                    }
                    break;
            }
        }
        else
        {
            // событие симуляции когда нажатие не в контролах - не производить никаких действий - сбросить состояние
            emulTouch.phase = TouchPhase.Ended;            
            // A cursor outside every zone cancels the emulated press even while the button is
            // held, and any knob drag resets. A new click is needed to start again.
            mouseOrTouchPressing = false;
            if (joystickTouched)
            {
                ResetJoystickController();
            }
        }
    }
    /// <summary>
    /// Событие перемещения джойстика.
    /// </summary>
    /// <param name="position">Позиция перемещения.</param>
    public void MoveJoystick(Vector2 position)
    {
        // Keeps the grab offset from Began, then clamps the knob inside the arrows rectangle. The
        // right and bottom clamps run last, so if the knob were larger than rect2 they would win.
        joystickRect.x = position.x - deltaX;
        joystickRect.y = position.y - deltaY;

        if (joystickRect.x < joystickRect2.x)
        {
            joystickRect.x = joystickRect2.x;
        }
        if (joystickRect.y < joystickRect2.y)
        {
            joystickRect.y = joystickRect2.y;
        }

        if (joystickRect.x + joystickRect.width > joystickRect2.x + joystickRect2.width)
        {
            joystickRect.x = joystickRect2.x + joystickRect2.width - joystickRect.width;
        }
        if (joystickRect.y + joystickRect.height > joystickRect2.y + joystickRect2.height)
        {
            joystickRect.y = joystickRect2.y + joystickRect2.height - joystickRect.height;
        }

        // This is the knob centre's offset from the resting centre. Example: 30 px right with
        // speed 60 gives 36 degrees per call.
        float turnAngle = (joystickRect.x - joystickCenter.x + joystickRect.width / 2) * joystickHorizontalSpeed / 50;
        RotateAroundX(turnAngle);

        // GUI y grows downward, so the value is negated before MoveZ. A knob 20 px above centre
        // with speed 60 gives yPos -1200 and MoveZ(1200).
        float yPos = (joystickRect.y - joystickCenter.y + joystickRect.height / 2) * joystickHorizontalSpeed;
        // Requires ArcFPCKeyBoardControler.arcFPCKeyBoardControler to exist whenever the knob
        // moves.
        ArcFPCKeyBoardControler.arcFPCKeyBoardControler.MoveZ(-yPos);
    }
    /// <summary>
    /// Событие поворота камеры.
    /// </summary>
    /// <param name="position">Позиция поворота.</param>
    public void RotateCamera(Vector2 position)
    {
        // The horizontal delta turns the body, and the vertical delta tilts the camera.
        RotateAroundX(position.x * joystickHorizontalSpeed);

        RotateAroundY(position.y * joystickVerticalSpeed);
    }
    /// <summary>
    /// Событие поворота вокруг оси X робота.
    /// </summary>
    /// <param name="angle">Угол поворота.</param>
    public void RotateAroundX(float angle)
    {
        // Rotates FPC_transform about its own vertical axis; a positive angle turns right.
        FPC_transform.Rotate(0, angle, 0);
    }
    /// <summary>
    /// Событие поворота вокруг оси Y ОБЗОРа камеры.
    /// </summary>
    /// <param name="angle">Угол поворота.</param>
    public void RotateAroundY(float angle)
    {
        // With yLocked, the pitch snaps back to level instead of holding its last value.
        if (yLocked)
        {
            rotationY = 0f;
        }
        else
        {
            rotationY += angle;
            // Pitch accumulates and is held to ±60 degrees. At 50, adding 15 gives 60.
            rotationY = Mathf.Clamp(rotationY, -60f, 60);
        }
        Vector3 localEulerAngles = mainCamera_transform.localEulerAngles;
        // Pitch is kept in rotationY rather than read back, because localEulerAngles returns
        // 0–360. A pitch of -10 would come back as 350 and break the clamp.
        localEulerAngles.x = rotationY;
        mainCamera_transform.localEulerAngles = localEulerAngles;
    }
}
