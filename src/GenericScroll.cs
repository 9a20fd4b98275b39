using UnityEngine;
using UnityEngine.UI;

//Clase para desplazar de un menu al otro
public class GenericScroll : MonoBehaviour {

	public int NUM_MENUS; //Numero de paginas que se movera
	
	//Velocidad a la que se movera el scroll
	public float VELOCITY = 10f;

	//Si mueves un poco el scroll no lo movera
	public float avoidShake = 0.1f;

	float MOVEMENT_INCREMENT_FACTOR_UNITS;

	//Rectangulo que se ajusta segun la resolucion
	public Rect scrollDontMoveRect = new Rect();

	//Si es verdad no te dejara mover los scrolls
	public bool blockScroll = false;
	
	private const float MARGEN_COGER_SCROLL = 0.35f;

	private float  _startPosition;

	private const float MOVEMENT_INCREMENT_FACTOR = 1.2f;
	
	private const float maxResistenciaBordes = 2f;

	//Posicion del scroll
	public float _scrollPosition;
	public float scrollPosition {
		get{
			return -_scrollPosition;
		}
	}
	public int menuPosition { get; set; }

	//Distancia total del movimiento actual
	Vector2 _totalMovement;

	//Primera vez que tocaste
	Vector2 _firstTouch;

	Vector2 _touchPosition;

	//Estado en el que esta el scroll
	enum EScrollState { eNone, eMoving, eCentre };
	EScrollState _state;

	//Momento en el que empezaste a mover
	float _timeStartMoving;

	int _touchId;

	float _currentVelocity;

	//Numero de rebotes que quedan antes de parar en el centrado
	int numRebounds;

	float MAX_VEL;

	void Awake(){
		//Ajustamos el ancho segun la resolucion
		blockScroll = false;
		float ratio = (float)Screen.width / Screen.height;
		float xAjust = scrollDontMoveRect.x / ratio;

		// Shrinking x for wider screens and growing the width by twice that shift keeps the right
		// edge in place.
		scrollDontMoveRect.width = scrollDontMoveRect.width + (scrollDontMoveRect.x - xAjust) * 2;
		scrollDontMoveRect.x = xAjust;
	}
	public void Update () {
		switch (_state) {
		//En este estado miramos si estas tocando el scroll y cambia entonces el estado a eMoving
		case EScrollState.eNone:
			startMoving ();
			break;
		//En este estado el scroll sigue el dedo mientras siga tocando, al soltar se termina el movimiento
		case EScrollState.eMoving:
			if (findScrollTouch ()) {
				movingScroll (_touchPosition);
			} else {
				finishMoving(true);
			}
			break;
		//En este estado se centra el scroll, y si vuelves a tocar empieza otro movimiento
		case EScrollState.eCentre:
			// A new single touch during centring switches to eMoving, but centre still runs for
			// this frame.
			startMoving ();
			centre ();
			break;
		}
	}

	//Si hay un unico toque empezamos a mover y cambia el estado a moving
	public void startMoving () {
		if(blockScroll) {
			return;
		}
		//Si hay mas de un toque no hace nada, es un boton o que no estes tocando nada
		if(Input.touchCount != 1)
			return;

		_touchPosition = Input.touches[0].position;
		_touchId = Input.touches[0].fingerId;

		_firstTouch = _touchPosition;
		_totalMovement = Vector2.zero;
		_timeStartMoving = Time.time;
		_state = EScrollState.eMoving;
		_startPosition = _scrollPosition;

		// Listeners on this GameObject are optional; no receiver is not an error.
		this.gameObject.SendMessage("ScrollStartMoving", SendMessageOptions.DontRequireReceiver);
	}

	bool findScrollTouch() {
		foreach (Touch touch in Input.touches) {
			if(touch.fingerId == _touchId) {
				_touchPosition = touch.position;
				return true;
			}
		}
		return false;
	}

	//Movemos el scroll segun el desplazamiento del dedo, con resistencia en los bordes
	void movingScroll (Vector2 touchPosition) {

		// Measured from the first touch and normalised by screen width, so one page equals one
		// screen width.
		Vector2 movementXY = new Vector2 (touchPosition.x - _firstTouch.x, touchPosition.y - _firstTouch.y) / Screen.width;
	
		//comprobamos que cuando es un movimiento pequeño no mueve la pantalla
		_totalMovement.x += Mathf.Abs (movementXY.x);
		_totalMovement.y += Mathf.Abs (movementXY.y);
		if(_totalMovement.x < avoidShake)
			return;

		//sigue el dedo
		_scrollPosition = _startPosition + movementXY.x;
		if(_scrollPosition > 0) {
			float distance = _scrollPosition;
			// Past the first page the overshoot is damped with sqrt(d+1)-1: a 3-width drag past
			// the edge shows only 1.
			_scrollPosition = Mathf.Sqrt(distance + 1) - 1;
		}
		if(_scrollPosition < -(NUM_MENUS - 1)) {
			float distance = -_scrollPosition - (NUM_MENUS - 1);
			_scrollPosition =(- (NUM_MENUS - 1) - (Mathf.Sqrt (distance + 1) - 1));
		}
	}

	//cambiamos el estado a centrado para que siempre vuelva a una posicion correcta
	void finishMoving(bool checkChangePosition) {
		// Gestures under one second need less distance to flip: a 0.3 s swipe flips past 0.1
		// widths, one of a second or more past a third.
		float velFactor = (Time.time - _timeStartMoving) * 1f;
		if(velFactor > 1f) {
			velFactor = 1f;
		}

		float dist = (_touchPosition.x - _firstTouch.x) / Screen.width;

		int startPosition = menuPosition;
		if(checkChangePosition) {
			if(dist > velFactor / 3f) {
				menuPosition--;
			} else if(dist < -velFactor / 3f) {
				menuPosition++;
			}
		}
		if(menuPosition < 0) {
			menuPosition = 0;
		} else if(menuPosition >= NUM_MENUS) {
			menuPosition = NUM_MENUS - 1;
		}

		startCentring();

		this.gameObject.SendMessage("ScrollFinishMoving", startPosition != menuPosition, SendMessageOptions.DontRequireReceiver);
	}

	public void startCentring() {
		_state = EScrollState.eCentre;
		_currentVelocity = 0f;
		numRebounds = 1;
		// The first centring uses a top speed of 0.1, every later one 0.2.
		MAX_VEL = (MAX_VEL == 0f ? 0.1f : 0.2f);
		centre();
	}

	//Centra el scroll en el menu actual
	void centre() {
		float actual = _scrollPosition;
		float destination = -menuPosition;
		float distance = actual - destination;
		float distancePorDefecto = -distance;

		// A spring toward the page with speed capped at MAX_VEL; scaling by deltaTime keeps it
		// frame-rate independent.
		float velFactor = Time.deltaTime * 15f;
		
		float ACC = (distancePorDefecto - _currentVelocity) * velFactor;
		float oldVel = _currentVelocity;
		_currentVelocity += ACC;

		if(_currentVelocity < -MAX_VEL) _currentVelocity = -MAX_VEL;
		if(_currentVelocity > MAX_VEL) _currentVelocity = MAX_VEL;

		_scrollPosition += _currentVelocity * velFactor;

		if(Mathf.Abs(distance) < 0.01f) {
			// Snaps when near the target and either almost still or after its one allowed rebound.
			if(Mathf.Abs(_currentVelocity) < 0.0001f || numRebounds <= 0) {
                _scrollPosition = destination;
				_state = EScrollState.eNone;
				return;
			}
		}
		// A velocity sign change marks a rebound.
		if(_currentVelocity * oldVel < 0) {
			numRebounds--;
		}
	}

	public void setNumMenu(int numMenu) {
		_scrollPosition = -numMenu;
		menuPosition = numMenu;
		_state = EScrollState.eNone;
	}

	public void scrollToMenu(int numMenu) {
		if(Common.HackDetector.instance) {
			Common.HackDetector.instance.hack(numMenu);
		}

		float scrollActual = _scrollPosition;
		// setNumMenu sets the target page, then the old position is restored so the move animates
		// instead of jumping.
		setNumMenu(numMenu);
		_scrollPosition = scrollActual;
		startCentring();
	}
}
