/*
 * Inspector-edited settings for one tutorial step, read by TutorialStep and TutorialHandler.
 * Fields are public and serialized, and the initializers give new entries their defaults.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace SailShips
{
    [Serializable]
    public class TutorialStepData
    {
        [SerializeField] public string _descripton;
        [Header("Завершение шага сохраняет прогресс")]
        [SerializeField] public bool saveProgress;
        [Header("название шага для аналитики")]
        [SerializeField] public string stepEndName;
        [Header("отладка! игнорировать этот шаг")]
        [SerializeField] public bool _debugSkipStep;
        [Header("ключ локали")]
        [SerializeField] public string _localeKey;
        [Header("номер шага")]
        [SerializeField] public TutorialEnums _typeStep;
        [Header("режим боя")]
        [SerializeField] public BattleModes _battleMode;
        [Header("локация")]
        [SerializeField] public MapsBattle _mapBattle = MapsBattle.Count;
        [Header("кол-во игроков  в бою")]
        [SerializeField] public int _maxPlayers = 5;
        [Header("запускать бой при старте игры/дисконнекте")]
        [SerializeField] public bool _startBattle;
        [Header("расположение ментора")]
        [SerializeField] public EAlign _mentorAlign = EAlign.Right;
        [Header("смещение позиции диалога")]
        [SerializeField] public Vector2 _offsetDialog;
        [Header("смещение указателя")]
        [SerializeField] public Vector3 _offsetArrow;
        [Header("показать/спрятать указатель")]
        [SerializeField] public bool _showArrow;
        [Header("Задержка перед появлением указателя")]
        [SerializeField] public float _waitBeforeShowArrow;
        [Header("угол поворота указателя в град")]
        [SerializeField] public float _rotateArrow;
        [Header("для какого стейта этот шаг")]
        [SerializeField] public UIRoot.UIState _stateCondition = UIRoot.UIState.Main;
        [Header("элемент ui на который указывает указатель/или ожидание клика по нему")]
        [SerializeField] public UIEnums _activeButton;
        /// <summary>
        /// A non-empty value names a scene object that replaces the button as the arrow's anchor.
        /// </summary>
        [SerializeField] public String alternativeElementName = String.Empty;
        [SerializeField] public int _activeButtonID;
        [Header("не лочить управление кроме _activeButton")]
        [SerializeField] public bool _dontLockInput = true;
        [Header("true - шаг завершает сегмент(прячем диалог)")]
        [SerializeField] public bool _finishSegment;
        /// <summary>
        /// FormerlySerializedAs keeps values that were saved under the older field name.
        /// </summary>
        [FormerlySerializedAs("_stepDoneWhenClickActiveButton")]
        [Header("шаг выполнен при клике на _activeButton")]
        [SerializeField] public bool _activeButtonClickStepDone;
        [Header("шаг выполнен при клике куда угодно")]
        [SerializeField] public bool _anywhereClickStepDone;
        [Header("закрывать окно тутора, если был дисконнект")]
        [SerializeField] public bool _closeWndIfDisconnect = true;
        [Header("Реверс анимации")]
        [SerializeField] public bool isReverse;
        [Header("элементы, на которые можно нажимать (помимо элемента с указателем)")]
        [SerializeField] public List<UIEnums> _listOfAllowed = new List<UIEnums>();
        [Header("true - диалог с ментором показывать")]
        [SerializeField] public bool _showMentor = true;
        /// <summary>
        /// TutorialHandler passes this to Start as an int once the step is done.
        /// </summary>
        [Header("индекс следующего шага")]
        [SerializeField] public TutorialEnums _nextStep;
        [Header("Название анимации")]
        [SerializeField] public string _arrowAnimationName = String.Empty;
        [Header("revert if disconnect")]
        [SerializeField] public bool _canBeReverted = true;
    }
}
